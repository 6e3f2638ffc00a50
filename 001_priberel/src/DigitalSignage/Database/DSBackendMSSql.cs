/*
 * SQL Server implementation of the DSBackend hooks. It opens a SqlConnection into the inherited
 * conn field, and each reader and command method builds a SqlCommand on that one shared
 * connection. It adds one SqlParameter per supplied name, turning DateTime values into text with
 * DateTime2String first. ConnectToDatabase has to succeed before other members are used, since
 * they cast and use conn without checking it. Backup and restore are single T-SQL batches sent
 * through ExecuteCommand, and RunScript sends a multi-line script one semicolon-terminated
 * statement at a time.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Data.SqlClient;
using SharedLibrary;

namespace priberel.DigitalSignage.Database
{
    public class DSBackendMSSql : DSBackend
    {
        public DSBackendMSSql()
        {
        }

        /// <summary>
        /// Stores the new connection in conn and returns true once it is open. On any failure it
        /// closes and clears conn, logs the localized DB_ERROR text with the method name and
        /// exception message, and returns false, so callers must check the result instead of
        /// expecting an exception.
        /// </summary>
        protected override bool ConnectToDatabase()
        {
            try
            {
                string connectionString = "Data Source=.\\DigitalSignage\\DigitalSignage.sdf";
                this.conn = new SqlConnection(connectionString);
                conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                // The guard is needed because the SqlConnection constructor may have thrown,
                // leaving conn null or still holding an earlier connection.
                if (this.conn != null)
                {
                    this.conn.Close();
                }
                this.conn = null;
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + System.Reflection.MethodBase.GetCurrentMethod().Name + "\r\n" + ex.Message);
            }
            return false;
        }

        protected override System.Data.Common.DbDataReader CreateReader(string command)
        {
            // The command text is run as given, with no parameters bound. The open reader is
            // handed to the caller, who must close it before the next command runs on the same
            // shared connection.
            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);

            return _command.ExecuteReader();
        }
        protected override System.Data.Common.DbDataReader CreateReader(string command, string column, object value)
        {

            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);
            SqlParameter param = new SqlParameter();
            param.ParameterName = column;
            if ( value is DateTime ) {
                value = DateTime2String((DateTime)value);
            }
            param.Value = value;
            _command.Parameters.Add(param);

            return _command.ExecuteReader();
        }

        /// <summary>
        /// Each dictionary key becomes the parameter name for its value; an empty dictionary runs
        /// the text with no parameters.
        /// </summary>
        protected override System.Data.Common.DbDataReader CreateReader(string command, Dictionary<string, object> parameters)
        {
            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);
            foreach (String column in parameters.Keys)
            {
                SqlParameter param = new SqlParameter();
                param.ParameterName = column;
                Object value = parameters[column];
                if (value is DateTime)
                {
                    value = DateTime2String((DateTime)value);
                }
                param.Value = value;
                _command.Parameters.Add(param);
            }


            return _command.ExecuteReader();
        }


        /// <summary>
        /// Returns the affected row count from ExecuteNonQuery; SqlClient errors are not caught and
        /// reach the caller.
        /// </summary>
        protected override int ExecuteCommand(string command)
        {
            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);
            return _command.ExecuteNonQuery();
        }

        protected override int ExecuteCommand(string command, string column, object value)
        {
            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);
            SqlParameter param = new SqlParameter();
            param.ParameterName = column;
            if (value is DateTime)
            {
                value = DateTime2String((DateTime)value);
            }

            param.Value = value;
            _command.Parameters.Add(param);

            return _command.ExecuteNonQuery();
        }

        protected override int ExecuteCommand(string command, Dictionary<string, object> parameters)
        {
            SqlCommand _command = new SqlCommand(command, (SqlConnection)conn);
            foreach (String column in parameters.Keys)
            {
                SqlParameter param = new SqlParameter();
                param.ParameterName = column;
                Object value = parameters[column];
                if (value is DateTime)
                {
                    value = DateTime2String((DateTime)value);
                }
                param.Value = value;
                _command.Parameters.Add(param);
            }
            return _command.ExecuteNonQuery();
        }

        /// <summary>
        /// Backs the connected database up into the given file on the server.
        /// </summary>
        public override void CreateBackup(string filename)
        {
            // The path goes in as the @file parameter and the database name is read on the server
            // with DB_NAME(), so neither is spliced into the statement text. WITH INIT overwrites
            // earlier backup sets in that file.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("@file", filename);
            ExecuteCommand("DECLARE @db sysname; SET @db = DB_NAME(); BACKUP DATABASE @db TO DISK = @file WITH INIT", parameters);
        }

        /// <summary>
        /// Replaces the connected database with the backup in the given file, then connects again.
        /// </summary>
        public override void ResetDatabaseWithBackup(string filename)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("@file", filename);
            // DB_NAME() is evaluated before USE master, so @db still names the application
            // database. Switching to master takes this session off the database so RESTORE can
            // replace it. The connection is then closed and reopened, and ConnectToDatabase's
            // result is not checked here.
            ExecuteCommand("DECLARE @db sysname; SET @db = DB_NAME(); USE master; RESTORE DATABASE @db FROM DISK = @file WITH REPLACE", parameters);
            conn.Close();
            ConnectToDatabase();
        }

        /// <summary>
        /// Parts are not zero-padded and fractions of a second are dropped; month 3, day 5, hour 9,
        /// minute 7, second 2 end the text as "-3-5 9:7:2".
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
        /// This function splits the passed script into lines and executes
        /// each command. Semicolons delimit the Sql
        /// statements. --comments statements are skipped.
        /// </summary>
        /// <param name="script">The script text.</param>
        /// <returns>false if a statement failed, otherwise true.</returns>
        public override bool RunScript(string script)
        {
            // Splitting on "\n" leaves any "\r" at line ends; TrimEnd below removes it with other
            // trailing whitespace before the closing-semicolon test.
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

                    // A line counts as a comment only when "--" is its very first character;
                    // indented comments and comments after code stay in the statement.
                    if (trimmedLine == "" || trimmedLine.StartsWith("--"))
                        continue;

                    // Pieces are joined with no separator after trailing whitespace is cut, so
                    // "SELECT a" followed by "FROM t;" becomes "SELECT aFROM t;" unless the second
                    // line is indented.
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
                        // Each statement runs as soon as it is complete, so statements before a
                        // failing one stay applied when false is returned.
                        new SqlCommand(stmtBuffer, (SqlConnection)conn).ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

    }
}
