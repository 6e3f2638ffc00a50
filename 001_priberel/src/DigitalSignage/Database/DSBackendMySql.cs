/*
 * MySQL implementation of the DSBackend hooks, connecting with server, port, database and account
 * values from Program.MySettings into the shared conn field. The parameterized readers and
 * commands rewrite every '@' in the text and parameter names to '?', so statements written with
 * '@' placeholders also run here. All readers and commands execute only while conn exists and is
 * open; otherwise readers return null and commands return 0. RunScript breaks scripts into
 * statements just as the SQL Server backend does. Backup and restore only show a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using System.Reflection;
using SharedLibrary;
using MySql.Data.MySqlClient;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// MySQL backend of DSBackend; unlike the SQL Server backend, errors in readers are swallowed
    /// and reported as null. Command errors reach the caller, as in the SQL Server backend.
    /// </summary>
    public class DSBackendMySql : DSBackend
    {
        public DSBackendMySql()
        {
            
        }

        /// <summary>
        /// Setting values are inserted into the connection string without quoting, with charset
        /// fixed to utf8. On any failure the connection is closed and cleared, the error is logged
        /// with the method name, and false is returned.
        /// </summary>
        protected override bool ConnectToDatabase()
        {
            try
            {
                String conn_str = 
                    "Server=" + Program.MySettings.DSMySQLServer + 
                    ";Port=" + Program.MySettings.DSMySQLPort + 
                    ";Database=" + Program.MySettings.DSMySQLDB + 
                    ";Uid=" + Program.MySettings.DSMySQLUser + 
                    ";Pwd=" + Program.MySettings.DSMySQLPassword + ";charset=utf8;";
                this.conn = new MySqlConnection(conn_str);
                
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }

                return true;
            }
            catch (Exception e)
            {
                if (this.conn != null)
                {
                    this.conn.Close();
                }
                this.conn = null;
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + System.Reflection.MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Splits and runs the script the same way as the SQL Server RunScript. Trailing whitespace
        /// is trimmed, lines starting with "--" are skipped, and lines are joined until one ends
        /// with ';'. Each statement is sent with MySqlCommand.
        /// </summary>
        public override bool RunScript(string script)
        {
            string[] lines = Regex.Split(script, "\n");
            try
            {
                string stmtBuffer = "";
                foreach (String line in lines)
                {
                    if (Regex.IsMatch(stmtBuffer, ";$")) stmtBuffer = "";

                    if (line == null)
                        break;

                    string trimmedLine = line.TrimEnd();

                    if (trimmedLine == "" || trimmedLine.StartsWith("--"))
                        continue;

                    stmtBuffer += line.TrimEnd();
                    if (Regex.IsMatch(stmtBuffer, ";$"))
                    {
                        if (stmtBuffer.StartsWith("/*!"))
                        {
                            if (!stmtBuffer.EndsWith("*/;")) continue;
                            int i = stmtBuffer.IndexOf(" ");
                            if (i == -1) continue;
                            stmtBuffer = stmtBuffer.Substring(i + 1);
                            stmtBuffer = stmtBuffer.Remove(stmtBuffer.Length - 4) + ";";
                        }
                        // A failing statement throws, ending the loop; statements already run stay
                        // applied and false is returned.
                        new MySqlCommand(stmtBuffer, (MySqlConnection)conn).ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        private void ReaderBegin()
        {
            
        }

        private void ReaderEnd()
        {

        }

        /// <summary>
        /// The text is passed unchanged, without the '@' to '?' rewrite of the parameterized
        /// overloads. A missing or closed connection returns null, the same value as a failed
        /// query, so callers have to check for null.
        /// </summary>
        protected override System.Data.Common.DbDataReader CreateReader(string command)
        {
            ReaderBegin();
            try
            {
                MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);
                if ( conn != null && conn.State == System.Data.ConnectionState.Open ) {
                    return _command.ExecuteReader();
                }
                return null;
            }
            catch (Exception )
            {
                return null;
            }
            finally {
                ReaderEnd();
            }
        }
        protected override System.Data.Common.DbDataReader CreateReader(string command, string column, object value)
        {
            ReaderBegin();
            try
            {
                // Replace changes every '@' in the text, including any inside string literals.
                // "WHERE id=@id" becomes "WHERE id=?id", matching the parameter name "@id"
                // rewritten to "?id".
                command = command.Replace('@', '?');
                column = column.Replace('@', '?');
                MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);
                MySqlParameter param = new MySqlParameter();
                param.ParameterName = column;
                if ( value is DateTime ) {
                    value = DateTime2String((DateTime)value);
                }
                param.Value = value;
                _command.Parameters.Add(param);

                if ( conn != null && conn.State == System.Data.ConnectionState.Open ) {
                    return _command.ExecuteReader();
                }
                return null;
            }
            catch (Exception )
            {
                return null;
            }
            finally {
                ReaderEnd();
            }
        }

        protected override System.Data.Common.DbDataReader CreateReader(string command, Dictionary<string, object> parameters)
        {
            ReaderBegin();
            try
            {
                // The text is rewritten once and each key separately as its parameter is added, so
                // placeholders and parameter names still match after the change.
                command = command.Replace('@', '?');
                MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);
                foreach (String column in parameters.Keys)
                {
                    MySqlParameter param = new MySqlParameter();
                    param.ParameterName = column.Replace('@', '?');
                    Object value = parameters[column];
                    if (value is DateTime)
                    {
                        value = DateTime2String((DateTime)value);
                    }
                    param.Value = value;
                    _command.Parameters.Add(param);
                }
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    return _command.ExecuteReader();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                ReaderEnd();
            }
        }


        protected override int ExecuteCommand(string command)
        {
            // The text runs unchanged, with no '@' to '?' rewrite.
            MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);

            // A return of 0 means nothing ran, which looks the same as a command that touched no
            // rows.
            if (conn != null && conn.State == System.Data.ConnectionState.Open)
            {
                return _command.ExecuteNonQuery();
            }
            return 0;
        }

        /// <summary>
        /// Parameter handling matches the single-parameter reader: '@' becomes '?' in text and
        /// name, and a DateTime is sent as DateTime2String text. Execution is skipped, returning 0,
        /// when the connection is missing or closed.
        /// </summary>
        protected override int ExecuteCommand(string command, string column, object value)
        {
            command = command.Replace('@', '?');
            column = column.Replace('@', '?');
            MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);
            MySqlParameter param = new MySqlParameter();
            param.ParameterName = column;
            if (value is DateTime)
            {
                value = DateTime2String((DateTime)value);
            }

            param.Value = value;
            _command.Parameters.Add(param);

            if (conn != null && conn.State == System.Data.ConnectionState.Open)
            {
                return _command.ExecuteNonQuery();
            }
            return 0;
        }

        /// <summary>
        /// Parameters are built even when the connection is closed; only execution is skipped,
        /// giving 0.
        /// </summary>
        protected override int ExecuteCommand(string command, Dictionary<string, object> parameters)
        {
            command = command.Replace('@', '?');
            MySqlCommand _command = new MySqlCommand(command, (MySqlConnection)conn);
            foreach (String column in parameters.Keys)
            {
                MySqlParameter param = new MySqlParameter();
                param.ParameterName = column.Replace('@', '?');
                Object value = parameters[column];
                if (value is DateTime)
                {
                    value = DateTime2String((DateTime)value);
                }
                param.Value = value;
                _command.Parameters.Add(param);
            }

            if (conn != null && conn.State == System.Data.ConnectionState.Open)
            {
                return _command.ExecuteNonQuery();
            }
            return 0;
        }

        /// <summary>
        /// Gives the same unpadded year-month-day hour:minute:second text as the SQL Server
        /// backend, sent to MySQL as a string parameter.
        /// </summary>
        public override string DateTime2String(DateTime dt)
        {
            return dt.Year + "-" +
                dt.Month + "-" +
                dt.Day + " " +
                dt.Hour + ":" +
                dt.Minute + ":" +
                dt.Second;
        }


        /// <summary>
        /// No backup is made; the method only shows a modal message box, which blocks until
        /// dismissed and needs a thread that can show UI.
        /// </summary>
        public override void CreateBackup(string filename)
        {
            MessageBox.Show("Please use the free tool 'MySql Administrator' for backup of MySql databases!");
        }

        /// <summary>
        /// Only shows a message box; the database is not restored and the existing connection is
        /// left as it is.
        /// </summary>
        public override void ResetDatabaseWithBackup(string filename)
        {
            MessageBox.Show("Please use the free tool 'MySql Administrator' for loading a MySql backup file!");
        }

    }
}
