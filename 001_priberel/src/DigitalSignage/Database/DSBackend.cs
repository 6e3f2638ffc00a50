/*
 * Abstract data layer for a digital signage system that keeps folders, media objects, playlists,
 * operators and their groups, appointments, displays and their groups, settings, transfers and
 * remote commands in a database, using SQL written in MySQL syntax. Subclasses supply the
 * connection and the primitives that create readers and run parameterised commands. The methods
 * here build SQL text, bind values by @name through those primitives, map result columns by index
 * into model objects, and close each reader before issuing follow-up queries. Connect must run
 * first: it opens the connection and, once per instance, runs RunUpdate to bring an older schema
 * up to the layout the readers expect. Nearly every operation catches its own exceptions, logs
 * them, calls Reconnect and returns an empty list, null, zero or false instead of throwing, and
 * many successful writes also stamp the settings row through LastUpdated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;
using System.IO;
using priberel.DigitalSignage;
using System.Security.Cryptography;
using System.Reflection;
using System.Threading;
using System.Drawing;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Base class for a concrete database backend: it holds one shared connection plus a few state
    /// flags and leaves only the connection and the raw reader and command plumbing abstract, so
    /// every query and mapping rule below is shared by all backends.
    /// </summary>
    public abstract class DSBackend
    {
        /// <summary>
        /// The single connection used by every query in this class; Disconnect closes it and sets
        /// it to null, and Connected reads its State while the connected flag is true.
        /// </summary>
        protected DbConnection conn;

        /// <summary>
        /// Result of the last ConnectToDatabase call; Connected lowers it to false as soon as the
        /// underlying connection is no longer open, and Disconnect clears it.
        /// </summary>
        protected bool connected;
        /// <summary>
        /// Set at the end of RunUpdate so the schema upgrade runs only once per backend instance,
        /// even across Reconnect cycles, which call Connect again.
        /// </summary>
        protected bool updated;

        /// <summary>
        /// Mode given to the last Connect call; Reconnect reuses it so a reconnect opens the
        /// database the same way as before.
        /// </summary>
        protected DSMode dsMode;

        /// <summary>
        /// Base name for automatically named playlists: NamedPlaylists hides every playlist whose
        /// name starts with this text, and InsertUnnamedPlaylist appends a counter to it to get a
        /// free name.
        /// </summary>
        protected const string unnamedPlaylistName = "unnamed";

        /// <summary>
        /// Implemented by the concrete backend to open conn; its return value becomes the connected
        /// flag and decides whether RunUpdate runs.
        /// </summary>
        protected abstract bool ConnectToDatabase();
        public abstract void CreateBackup(string filename);
        public abstract void ResetDatabaseWithBackup(string filename);
        /// <summary>
        /// Runs a multi-statement script; ResetDatabase returns its boolean result directly, so the
        /// backend decides what counts as success.
        /// </summary>
        public abstract bool RunScript(string script);
        protected abstract DbDataReader CreateReader(string command);
        protected abstract DbDataReader CreateReader(string command, string column, object value);
        protected abstract DbDataReader CreateReader(string command, Dictionary<string, object> parameters);
        /// <summary>
        /// Command runners return the number of affected rows; callers treat a count above zero as
        /// success, so an update or delete that matches no row is reported as false.
        /// </summary>
        protected abstract int ExecuteCommand(string command);
        protected abstract int ExecuteCommand(string command, string column, object value);
        protected abstract int ExecuteCommand(string command, Dictionary<string, object> parameters);
        public abstract string DateTime2String(DateTime dt);

        /// <summary>
        /// Creates the named database when it does not exist, selects it, then runs the full table
        /// script through ResetDatabase. An exception anywhere leads to a reconnect, a log entry
        /// and false, so callers never see the exception itself.
        /// </summary>
        public bool CreateDatabaseTables(string databaseName)
        {
            try
            {
                // Quotes the name as a MySQL identifier: each backtick inside it is doubled, so a
                // name such as my`db becomes `my``db` and the embedded backtick stays part of the
                // name.
                string quotedName = "`" + databaseName.Replace("`", "``") + "`";
                // IF NOT EXISTS lets this run against a server where the database is already
                // present; USE makes it the current database for the statements that follow.
                string cmd = "CREATE DATABASE IF NOT EXISTS " + quotedName + "; USE " + quotedName + ";";
                ExecuteCommand(cmd);
                return ResetDatabase();
            }
            catch (Exception e)
            {
                Reconnect();
                // The message combines a localised database error text, the failing method's name
                // taken through reflection and the exception message; the same logging pattern
                // recurs throughout the class.
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the flag but also checks the live connection state while the flag is set, so a
        /// connection dropped by the server turns it false; once false it stays false until a later
        /// Connect succeeds.
        /// </summary>
        public bool Connected
        {
            get
            {
                // State is read only while the flag is true, so conn is not touched after
                // Disconnect has set both the flag and the field back.
                if (connected)
                    connected = (conn.State == System.Data.ConnectionState.Open);
                return connected;
            }
        }

        /// <summary>
        /// Runs the embedded table-creation script as one script; what it creates or replaces is
        /// defined by that resource, not here. Returns RunScript's result, or false after
        /// reconnecting and logging when an exception escapes.
        /// </summary>
        public bool ResetDatabase()
        {
            try
            {

                string cmd = priberel.Properties.Resources.CreateDatabaseTablesMySQL_v2;
                return RunScript(cmd);
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        public DSMode DSMode
        {
            get { return dsMode; }
        }

        /// <summary>
        /// Stores the mode first so a later Reconnect can reuse it, then opens the connection; the
        /// schema upgrade runs only after the first successful connection of this instance.
        /// </summary>
        public void Connect(DSMode mode)
        {
            dsMode = mode;
            connected = ConnectToDatabase();

            // Update tables if connected and not yet updated
            if (connected && !updated)
                RunUpdate();
        }

        /// <summary>
        /// Close errors are logged but not rethrown, and the field and flag are cleared regardless,
        /// so the instance is left disconnected whatever Close did.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // conn is null before the first Connect and after any earlier Disconnect, so the
                // close is skipped in those cases.
                if (conn != null)
                    conn.Close();
            }
            catch (Exception e)
            {
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            conn = null;
            connected = false;
        }

        /// <summary>
        /// Guard flag, set for the whole disconnect, wait and connect cycle so that a Reconnect
        /// reached again while one is running does nothing.
        /// </summary>
        bool reconnecting;

        /// <summary>
        /// Called from nearly every catch block in this class: it closes the connection, waits one
        /// second and connects again with the stored mode. A failed reconnect leaves Connected
        /// false until a later call succeeds.
        /// </summary>
        protected void Reconnect()
        {
            if (!reconnecting)
            {
                reconnecting = true;
                Disconnect();
                // The one-second pause blocks the calling thread, so an operation that ends in an
                // exception takes at least about a second to return whenever a reconnect is not
                // already in progress.
                Thread.Sleep(1000);
                Connect(dsMode);
                reconnecting = false;
            }
        }

        /// <summary>
        /// Brings an older schema up to the layout the rest of this class reads. Each step probes
        /// for a column, table or row and only runs the ALTER, CREATE or INSERT when the probe
        /// found nothing, so running it again on an upgraded database changes nothing. A probe that
        /// throws counts as not found, and a failed change is logged and skipped, so later steps
        /// still run and updated is set true in every case.
        /// </summary>
        public void RunUpdate()
        {
            string cmd = "";
            // read records whether the current probe returned a row; it is reset to false before
            // each later probe so one step's result cannot carry over into the next.
            bool read = false;
            DbDataReader reader = null;
            try
            {
                // SHOW COLUMNS with a WHERE on Field returns one row when the column exists and
                // none otherwise, so a single Read() answers the question.
                cmd = "Show columns from appointment where Field = 'startPageName';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    // The reader is closed before the change below runs, so the ALTER is not
                    // issued while the probe's reader is still open.
                    reader.Close();
                }
            }
            catch
            {
                // A failed probe leaves read false, so the schema change below is still attempted;
                // if the database cannot be reached at all, that attempt fails too and is only
                // logged.
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Adds the appointment start page column right after title; the appointment
                // readers and inserts read and write startPageName, so they need this column to
                // exist.
                cmd = "ALTER TABLE appointment ADD COLUMN startPageName VARCHAR(100) AFTER title;";
                try
                {
                    // The affected-row count is ignored here; for a schema change only an
                    // exception signals failure, and it is logged without a reconnect.
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Probing for displayAdmin alone decides whether the whole combined change below
                // has already been applied, including the three folder columns.
                cmd = "Show columns from operatorgroup where Field = 'displayAdmin';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // One statement renames liveControl to displayAdmin and adds the three folder
                // permission columns, each defaulting to 1 for existing groups; OperatorGroups
                // reads all fourteen group columns and falls back to all-true flags when the later
                // ones cannot be read.
                cmd = "ALTER TABLE operatorgroup CHANGE COLUMN liveControl displayAdmin TINYINT(1) DEFAULT NULL, " +
                "ADD COLUMN folderAdd TINYINT(1) DEFAULT 1, " +
                "ADD COLUMN folderDelete TINYINT(1) DEFAULT 1, " +
                "ADD COLUMN folderMove TINYINT(1) DEFAULT 1  ;";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Display rows gain a MAC address column; DisplaysAt and DisplayAt read it at
                // index 8 and accept NULL, which rows created before this step hold.
                cmd = "Show columns from slave where Field = 'macAddress';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Added without a default, so existing displays get NULL here until
                // UpdateDisplayConnectionState writes a value.
                cmd = "ALTER TABLE slave ADD COLUMN macAddress VARCHAR(45);";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Same kind of probe for the computer name column, which the display readers take
                // from index 9.
                cmd = "Show columns from slave where Field = 'computerName';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                cmd = "ALTER TABLE slave ADD COLUMN computerName VARCHAR(100);";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            // SHOW TABLES LIKE returns a row only when the table exists; this step checks for a
            // whole table rather than a column.
            cmd = "SHOW TABLES LIKE 'remotecontrol'";
            try
            {
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Remote commands belong to a display: the foreign key to slave cascades deletes,
                // so removing a display row removes its commands as well, and the slave table must
                // already exist for the CREATE to succeed. executionTime is nullable, which
                // RemoteCommandBySlave reads as no scheduled time.
                cmd = "CREATE TABLE remotecontrol (" +
                      "ID INT(10) unsigned NOT NULL AUTO_INCREMENT," +
                      " slaveID INT(10) unsigned NOT NULL," +
                      " commandType VARCHAR(45) NOT NULL," +
                      " parameters VARCHAR(500) NOT NULL," +
                      " executionTime DATETIME DEFAULT NULL," +
                      " PRIMARY KEY (ID)," +
                      " KEY fk_remote_slave (slaveID)," +
                      " CONSTRAINT fk_remote_slave FOREIGN KEY (slaveID) REFERENCES slave (ID) ON DELETE CASCADE " +
                      ") ;";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // This probe checks data rather than schema: the PPT media type row is inserted
                // only when no row with that type name exists, so repeated runs do not add it
                // twice.
                cmd = "Select * from mediatype where typename = 'PPT';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Only the type name is given; the row's other columns, including its ID, come
                // from the table's defaults.
                cmd = "Insert into mediatype (typename) values ('PPT');";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Probe for the per-entry mute flag that InsertPlaylistEntry and
                // UpdatePlaylistEntry write.
                cmd = "Show columns from playlist_mediaObject where Field = 'muteAudio';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Existing playlist entries get 0 for muteAudio, which PlaylistEntriesAt reads as
                // a boolean at index 7.
                cmd = "ALTER TABLE playlist_mediaObject ADD COLUMN muteAudio tinyint(1) default '0';";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Probe for the screenshot path column that DisconnectDisplay clears and
                // UpdateScreenshotPath sets.
                cmd = "Show columns from slave where Field = 'screenshotPath';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Added without a default, so display rows that existed before this step hold NULL
                // in it.
                cmd = "ALTER TABLE slave ADD COLUMN screenshotPath VARCHAR(1000);";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            read = false;
            try
            {
                // Probe for the random-order flag on field playlist assignments.
                cmd = "Show columns from app_field_playlist where Field = 'isRandom';";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        read = true;
                    reader.Close();
                }
            }
            catch
            {
                if (reader != null)
                    reader.Close();
            }
            if (!read)
            {
                // Existing assignments get isRandom 0 and the column sits after mediaFieldName, so
                // the assignment readers find it at index 5.
                cmd = "ALTER TABLE app_field_playlist ADD COLUMN isRandom TINYINT(1) DEFAULT 0 AFTER mediaFieldName;";
                try
                {
                    ExecuteCommand(cmd);
                }
                catch (Exception e)
                {
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
            // Set even when some steps failed, so failed steps are not retried until a new backend
            // instance connects; a reconnect on this instance skips RunUpdate.
            updated = true;
        }

        /// <summary>
        /// Packs a color into the integer color columns as the absolute value of the signed ARGB
        /// value, capped at 0xffffff. For opaque red, ToArgb gives 0xFFFF0000, which is -65536 as
        /// an int, so 65536 is stored.
        /// </summary>
        protected int Color2Int(Color c)
        {
            int i = Math.Abs(c.ToArgb());
            if (i > 0xffffff) i = 0xffffff;
            return i;
        }

        /// <summary>
        /// Reverses Color2Int for stored values by negating the integer and reading the result as
        /// signed ARGB: a stored 65536 becomes -65536, that is 0xFFFF0000, opaque red.
        /// </summary>
        protected Color Int2Color(int i)
        {
            return Color.FromArgb(-i);
        }

        /// <summary>
        /// Hashes the file contents with MD5 and returns the 16-byte digest as Base64, which is
        /// always 24 characters ending in two padding signs. The using block disposes the stream
        /// even when hashing throws; errors are logged with their stack trace instead of reaching
        /// the caller.
        /// </summary>
        protected string GetMD5(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    using (FileStream fs = File.OpenRead(filename))
                    {
                        return Convert.ToBase64String(MD5.Create().ComputeHash(fs));
                    }
                }
            }
            catch (Exception e)
            {
                Program.WriteLog("MD5 Calc: " + filename + " " + e.Message + "\r\n" + e.StackTrace);
            }
            return ""; // return empty string if file not found or any error
        }

        /// <summary>
        /// Builds an absolute path under the configured shared folder by walking parent links
        /// upward and prefixing one folder name per step until a parent id of 0 is reached. For
        /// folder b (id 5) inside top-level folder a (id 3), a call with ("x", 5) yields
        /// PathSharedFolder\a\b\x. A missing folder anywhere in the chain, or any exception, yields
        /// an empty string.
        /// </summary>
        public string BuildDirectoryPathSharedFolder(string currentPath, uint fatherFolderId)
        {
            try
            {
                if (fatherFolderId == 0)
                    return Program.DigitalSignageDBAdmin.Settings.PathSharedFolder + "\\" + currentPath;
                DSFolder folder = FolderAt(fatherFolderId);
                if (folder != null)
                {
                    currentPath = folder.FolderName + "\\" + currentPath;
                    // Each step adds one folder name and costs one FolderAt query, so the
                    // recursion depth equals the folder's nesting depth.
                    return BuildDirectoryPathSharedFolder(currentPath, folder.FatherFolderId);
                }
                // Reached when a parent id in the chain has no folder row; the path is abandoned
                // rather than returned partly built.
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same upward walk as the shared-folder variant but rooted at a single backslash, giving a
        /// path inside the media tree. The media readers call it with an empty name, so an object
        /// in folder b inside a gets \a\b\ and one at the top level gets just \. Each level costs
        /// one FolderAt query.
        /// </summary>
        public string BuildDirectoryPath(string currentPath, uint fatherFolderId)
        {
            try
            {
                if (fatherFolderId == 0)
                    return "\\" + currentPath;
                DSFolder folder = FolderAt(fatherFolderId);
                if (folder != null)
                {
                    currentPath = folder.FolderName + "\\" + currentPath;
                    return BuildDirectoryPath(currentPath, folder.FatherFolderId);
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        #region Folders

        /// <summary>
        /// Loads every folder ordered by name. Column 2 holds the parent id, and NULL there marks a
        /// top-level folder, which is mapped to 0 so the rest of the code can use 0 for the root.
        /// On an error the folders read so far are returned after logging and reconnecting.
        /// </summary>
        public List<DSFolder> Folders
        {
            get
            {
                List<DSFolder> folders = new List<DSFolder>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from folder order by folderName;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            uint fatherId = 0;
                            if (!reader.IsDBNull(2))
                                fatherId = uint.Parse(reader.GetValue(2).ToString());
                            // Column 0 is the folder id and column 1 its name; GetString throws on
                            // a NULL name, which ends the read in the catch below.
                            folders.Add(new DSFolder(uint.Parse(reader.GetValue(0).ToString()), reader.GetString(1), fatherId));
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return folders;
            }
        }

        /// <summary>
        /// Builds the folder tree for display from a single Folders query; each node's Tag holds
        /// its folder id, and the root is tagged 0 so it matches the parent id Folders assigns to
        /// top-level folders.
        /// </summary>
        public TreeNode FoldersAsTreeNode
        {
            get
            {
                TreeNode root = new TreeNode(SharedLibrary.Components.RM.GetString("MEDIA_FOLDERS"));
                root.Tag = 0;
                AddSubfolders(root, Folders);
                return root;
            }
        }

        /// <summary>
        /// Attaches, in name order, every folder whose parent id equals this node's tag and
        /// recurses into each. The whole list is scanned at every node, so n folders cost on the
        /// order of n squared comparisons but no further database queries.
        /// </summary>
        void AddSubfolders(TreeNode currentNode, List<DSFolder> folders)
        {
            foreach (DSFolder f in folders)
            {
                // The root's tag is the int 0 and the other tags are uint ids; going through
                // ToString and int.Parse lets one comparison handle both.
                if (f.FatherFolderId == int.Parse(currentNode.Tag.ToString()))
                {
                    TreeNode n = new TreeNode(f.FolderName);
                    n.Tag = f.ID;
                    AddSubfolders(n, folders);
                    currentNode.Nodes.Add(n);
                }
            }
        }

        /// <summary>
        /// Lists the direct children of a folder in name order. Each returned folder is given the
        /// requested id as its parent rather than the stored column value.
        /// </summary>
        public List<DSFolder> SubFolders(uint fatherFolderId)
        {
            List<DSFolder> folders = new List<DSFolder>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from folder where fatherFolderID=@fatherFolderId order by folderName;";
                if (fatherFolderId == 0)
                {
                    // Top-level folders store NULL as their parent and = never matches NULL in
                    // SQL, so the root case needs its own IS NULL query without parameters.
                    cmd = "select * from folder where fatherFolderID is null order by folderName;";
                    reader = CreateReader(cmd);
                }
                else
                    reader = CreateReader(cmd, "@fatherFolderID", fatherFolderId);
                if (reader != null)
                {
                    while (reader.Read())
                        folders.Add(new DSFolder(uint.Parse(reader.GetValue(0).ToString()), reader.GetString(1), fatherFolderId));
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return folders;
        }

        /// <summary>
        /// Returns the folder with this id, or null when none exists or the query fails; the parent
        /// column is read the same way as in Folders, so 0 means top level.
        /// </summary>
        public DSFolder FolderAt(uint id)
        {
            DSFolder folder = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from folder where ID=@ID;";
                reader = CreateReader(cmd, "@ID", id);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint fatherId = 0;
                        if (!reader.IsDBNull(2))
                            fatherId = uint.Parse(reader.GetValue(2).ToString());
                        folder = new DSFolder(uint.Parse(reader.GetValue(0).ToString()), reader.GetString(1), fatherId);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return folder;
        }

        /// <summary>
        /// Looks a folder up by name within one parent, using the IS NULL form of the query for the
        /// top level. When the name occurs more than once under that parent, the first row returned
        /// wins.
        /// </summary>
        public DSFolder FolderAt(string foldername, uint fatherFolderId)
        {
            DSFolder folder = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from folder where folderName=@folderName and fatherFolderID=@fatherID;";
                if (fatherFolderId == 0)
                    cmd = "select * from folder where folderName=@folderName and fatherFolderID is null;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@folderName", foldername);
                parameters.Add("@fatherID", fatherFolderId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint fatherId = 0;
                        if (!reader.IsDBNull(2))
                            fatherId = uint.Parse(reader.GetValue(2).ToString());
                        folder = new DSFolder(uint.Parse(reader.GetValue(0).ToString()), reader.GetString(1), fatherId);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return folder;
        }

        /// <summary>
        /// Adds a folder and returns its new id, found afterwards by listing the parent's children
        /// and matching the name. Returns 0 when the insert affects no row, the name is not found
        /// again, or an exception occurs.
        /// </summary>
        public uint InsertFolder(string foldername, uint fatherId)
        {
            try
            {
                string cmd = "insert into folder (folderName, fatherFolderID) values (@folderName, @fatherFolderID);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@folderName", foldername);
                // A zero parent is bound as null so top-level folders are stored with NULL, which
                // is what the IS NULL queries look for.
                if (fatherId == 0)
                    parameters.Add("@fatherFolderID", null);
                else
                    parameters.Add("@fatherFolderID", fatherId);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // Setting LastUpdated runs its own UPDATE on the settings row, writing the
                    // current time into its updated column; here it happens only after the insert
                    // succeeded.
                    LastUpdated = DateTime.Now;
                    // The new id is found by re-reading the children rather than taken from the
                    // insert; if two folders under the same parent share the name, the first in
                    // name order is returned.
                    foreach (DSFolder folder in SubFolders(fatherId))
                    {
                        if (folder.FolderName == foldername)
                            return folder.ID;
                    }
                    // Reached when the row was inserted but no child with that name could be read
                    // back.
                    return 0;
                }
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Renames a folder by id and stamps LastUpdated only when a row was affected; false means
        /// the update affected no row.
        /// </summary>
        public bool UpdateFolder(string newName, uint id)
        {
            try
            {
                string cmd = "update folder set folderName=@newName where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@newName", newName);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Renames by name within a parent, using the IS NULL form for the top level; every folder
        /// with the old name under that parent is renamed.
        /// </summary>
        public bool UpdateFolder(string newName, string oldName, uint fatherId)
        {
            try
            {
                string cmd = "";
                if (fatherId == 0)
                    cmd = "update folder set folderName=@newName where fatherFolderID is null and folderName=@foldername;";
                else
                    cmd = "update folder set folderName=@newName where fatherFolderID=@fatherFolderID and folderName=@folderName;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newName", newName);
                parameters.Add("@fatherFolderID", fatherId);
                parameters.Add("@folderName", oldName);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves a folder under a new parent; a target of 0 is written as NULL so the moved folder
        /// appears in the top-level queries.
        /// </summary>
        public bool UpdateFolder(uint id, uint newFatherId)
        {
            try
            {
                string cmd = "update folder set fatherFolderID=@fatherFolderID where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@ID", id);
                if (newFatherId == 0)
                    parameters.Add("@fatherFolderID", null);
                else
                    parameters.Add("@fatherFolderID", newFatherId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Issues a single delete for the folder row; subfolder and media rows are not deleted by
        /// this method.
        /// </summary>
        public bool DeleteFolder(uint id)
        {
            try
            {
                string cmd = "delete from folder where ID=@ID;";
                bool success = ExecuteCommand(cmd, "@ID", id) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes by name within a parent; the parent parameter is bound only when the chosen
        /// query contains it, so the top-level form binds just the name.
        /// </summary>
        public bool DeleteFolder(string foldername, uint fatherFolderId)
        {
            try
            {
                string cmd = "";
                if (fatherFolderId != 0)
                    cmd = "delete from folder where folderName=@folderName and fatherFolderID=@fatherFolderID";
                else
                    cmd = "delete from folder where folderName=@folderName and fatherFolderID is null";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@folderName", foldername);
                if (fatherFolderId != 0)
                    parameters.Add("@fatherFolderID", fatherFolderId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks whether a media object with this full file name exists in one folder; for the top
        /// level the query accepts both NULL and 0 in the parent column.
        /// </summary>
        public bool ContainsFile(string filename, uint folderId)
        {
            bool contains = false;
            string cmd = "";
            if (folderId != 0)
                cmd = "select * from mediaobject where fatherFolderID=@folderID and fullName=@fullName;";
            else
                cmd = "select * from mediaobject where (fatherFolderID is null or fatherFolderID=0) and fullName=@fullName;";
            DbDataReader reader = null;
            try
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                if (folderId != 0)
                    parameters.Add("@folderID", folderId);
                parameters.Add("@fullName", filename);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    // HasRows answers without reading any row, so the result is known as soon as
                    // the query has run.
                    contains = reader.HasRows;
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return contains;
        }

        /// <summary>
        /// Aggregate returned by GetFolderInfo: folderSize and folderDate cover the whole subtree,
        /// while the two counts cover direct children only.
        /// </summary>
        public struct FolderInfo
        {
            public long folderSize;
            public DateTime folderDate;
            public uint subItemsCount;
            public uint subFoldersCount;
        }

        /// <summary>
        /// Recursively totals a folder: it sums the sizes of its own media plus each subfolder's
        /// total and keeps the latest creation date found anywhere below. A folder holding files of
        /// 100 and 200 bytes and one subfolder with a 50-byte file gives size 350, subItemsCount 2
        /// and subFoldersCount 1; an empty folder gives size 0 and DateTime.MinValue. Each level
        /// runs two queries plus the path lookups inside MediaObjctsInFolder.
        /// </summary>
        public FolderInfo GetFolderInfo(uint folderId)
        {
            // Declared without new; C# requires every field of the local struct to be assigned
            // before it is returned, which the two counts at the end complete.
            FolderInfo info;
            info.folderSize = 0;
            info.folderDate = DateTime.MinValue;

            List<DSMediaobject> objects = MediaObjctsInFolder(folderId);
            foreach (DSMediaobject m in objects)
            {
                info.folderSize += m.FileSize;
                // CompareTo below 0 means the date kept so far is earlier, so the later creation
                // date replaces it.
                if (info.folderDate.CompareTo(m.CreationDate) < 0)
                {
                    info.folderDate = m.CreationDate;
                }
            }
            List<DSFolder> folders = SubFolders(folderId);
            foreach (DSFolder f in folders)
            {
                // Each subfolder's result already covers its own descendants, so adding it folds
                // the whole subtree into this folder's totals.
                FolderInfo subFolderInfo = GetFolderInfo(f.ID);
                info.folderSize += subFolderInfo.folderSize;
                if (info.folderDate.CompareTo(subFolderInfo.folderDate) < 0)
                {
                    info.folderDate = subFolderInfo.folderDate;
                }
            }
            info.subItemsCount = (uint)objects.Count;
            info.subFoldersCount = (uint)folders.Count;

            return info;
        }

        #endregion

        #region MediaObjects

        /// <summary>
        /// Loads every media object ordered by name and maps the fourteen columns by position; the
        /// other media readers repeat the same mapping. A NULL in any text column makes GetString
        /// throw, which ends the loop in the catch, and the objects read until then are still
        /// returned.
        /// </summary>
        public List<DSMediaobject> MediaObjects
        {
            get
            {
                string cmd = "select * from mediaobject order by mediaName;";
                List<DSMediaobject> media = new List<DSMediaobject>();
                DbDataReader reader = null;
                try
                {
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            // Columns are read strictly by position from 0 to 13: id, media name,
                            // full name, creation date, size, type, folder id, operator id, three
                            // URLs, duration, page count and text.
                            DSMediaobject obj = new DSMediaobject(uint.Parse(reader.GetValue(0).ToString()));
                            obj.MediaName = reader.GetString(1);
                            obj.FullName = reader.GetString(2);
                            obj.CreationDate = reader.GetDateTime(3);
                            obj.FileSize = reader.GetInt64(4);
                            // The type column holds the enum's integer value; Enum.ToObject also
                            // accepts numbers that match no defined member without throwing.
                            obj.Type = (DSMediaType)Enum.ToObject(typeof(DSMediaType), reader.GetInt32(5));
                            obj.FatherFolderId = uint.Parse(reader.GetValue(6).ToString());
                            obj.OperatorId = uint.Parse(reader.GetValue(7).ToString());
                            obj.StreamUrl = reader.GetString(8);
                            obj.RSSUrl = reader.GetString(9);
                            obj.WebsiteUrl = reader.GetString(10);
                            // Duration is stored in milliseconds and TimeSpan counts
                            // 100-nanosecond ticks, hence the factor 10000: 5000 ms becomes
                            // 50,000,000 ticks, five seconds. InsertMediaObject writes
                            // TotalMilliseconds, so the value round-trips at millisecond
                            // precision.
                            obj.Duration = new TimeSpan(long.Parse(reader.GetValue(11).ToString()) * 10000);
                            obj.PageCount = reader.GetInt32(12);
                            obj.TextobjectText = reader.GetString(13);
                            media.Add(obj);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                // build folder path
                foreach (DSMediaobject d in media)
                    d.FolderPath = BuildDirectoryPath("", d.FatherFolderId);

                return media;
            }
        }

        /// <summary>
        /// Returns objects of one type in name order; the Playlist type is treated as a request for
        /// all media ordered by type and then name. The type value is bound in both cases because
        /// one CreateReader overload serves both queries.
        /// </summary>
        public List<DSMediaobject> MediaObjectsByType(DSMediaType type)
        {
            string cmd = "";
            if (type == DSMediaType.Playlist)
                cmd = "select * from mediaobject order by mediaTypeID, mediaName;";
            else
                cmd = "select * from mediaobject where mediaTypeID=@mediaTypeID order by mediaName;";
            List<DSMediaobject> media = new List<DSMediaobject>();
            DbDataReader reader = null;
            try
            {
                reader = CreateReader(cmd, "@mediaTypeID", (int)type);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        DSMediaobject obj = new DSMediaobject(uint.Parse(reader.GetValue(0).ToString()));
                        obj.MediaName = reader.GetString(1);
                        obj.FullName = reader.GetString(2);
                        obj.CreationDate = reader.GetDateTime(3);
                        obj.FileSize = reader.GetInt64(4);
                        obj.Type = (DSMediaType)Enum.ToObject(typeof(DSMediaType), reader.GetInt32(5));
                        obj.FatherFolderId = uint.Parse(reader.GetValue(6).ToString());
                        obj.OperatorId = uint.Parse(reader.GetValue(7).ToString());
                        obj.StreamUrl = reader.GetString(8);
                        obj.RSSUrl = reader.GetString(9);
                        obj.WebsiteUrl = reader.GetString(10);
                        obj.Duration = new TimeSpan(long.Parse(reader.GetValue(11).ToString()) * 10000);
                        obj.PageCount = reader.GetInt32(12);
                        obj.TextobjectText = reader.GetString(13);
                        media.Add(obj);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            // build folder path
            foreach (DSMediaobject d in media)
                d.FolderPath = BuildDirectoryPath("", d.FatherFolderId);

            return media;
        }

        /// <summary>
        /// Returns one object with its FolderPath filled in, or null when the id is unknown or the
        /// read fails. The path is built after the reader is closed, so its folder queries do not
        /// run while this reader is open.
        /// </summary>
        public DSMediaobject MediaObjectAt(uint id)
        {
            DSMediaobject obj = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from mediaobject where ID=@ID;";
                reader = CreateReader(cmd, "@ID", id);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        obj = new DSMediaobject(uint.Parse(reader.GetValue(0).ToString()));
                        obj.MediaName = reader.GetString(1);
                        obj.FullName = reader.GetString(2);
                        obj.CreationDate = reader.GetDateTime(3);
                        obj.FileSize = reader.GetInt64(4);
                        obj.Type = (DSMediaType)Enum.ToObject(typeof(DSMediaType), reader.GetInt32(5));
                        obj.FatherFolderId = uint.Parse(reader.GetValue(6).ToString());
                        obj.OperatorId = uint.Parse(reader.GetValue(7).ToString());
                        obj.StreamUrl = reader.GetString(8);
                        obj.RSSUrl = reader.GetString(9);
                        obj.WebsiteUrl = reader.GetString(10);
                        obj.Duration = new TimeSpan(long.Parse(reader.GetValue(11).ToString()) * 10000);
                        obj.PageCount = reader.GetInt32(12);
                        obj.TextobjectText = reader.GetString(13);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                // A partly filled object is discarded, so a failed read always yields null rather
                // than an object with only some fields set.
                obj = null;
            }
            if (obj != null)
                obj.FolderPath = BuildDirectoryPath("", obj.FatherFolderId);
            return obj;
        }

        /// <summary>
        /// Finds an object by display name within one folder; the folder id is compared with =, so
        /// a top-level lookup with 0 matches rows whose parent column holds 0.
        /// </summary>
        public DSMediaobject MediaObjectAt(string mediaName, uint folderId)
        {
            DSMediaobject obj = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from mediaobject where mediaName=@mediaName and fatherFolderID=@folderId;";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@mediaName", mediaName);
                parameters.Add("@folderId", folderId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        obj = new DSMediaobject(uint.Parse(reader.GetValue(0).ToString()));
                        obj.MediaName = reader.GetString(1);
                        obj.FullName = reader.GetString(2);
                        obj.CreationDate = reader.GetDateTime(3);
                        obj.FileSize = reader.GetInt64(4);
                        obj.Type = (DSMediaType)Enum.ToObject(typeof(DSMediaType), reader.GetInt32(5));
                        obj.FatherFolderId = uint.Parse(reader.GetValue(6).ToString());
                        obj.OperatorId = uint.Parse(reader.GetValue(7).ToString());
                        obj.StreamUrl = reader.GetString(8);
                        obj.RSSUrl = reader.GetString(9);
                        obj.WebsiteUrl = reader.GetString(10);
                        obj.Duration = new TimeSpan(long.Parse(reader.GetValue(11).ToString()) * 10000);
                        obj.PageCount = reader.GetInt32(12);
                        obj.TextobjectText = reader.GetString(13);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                obj = null;
            }
            if (obj != null)
                obj.FolderPath = BuildDirectoryPath("", obj.FatherFolderId);
            return obj;
        }

        /// <summary>
        /// Lists the objects directly inside one folder in name order, each with its folder path;
        /// GetFolderInfo calls it once for every folder in a subtree.
        /// </summary>
        public List<DSMediaobject> MediaObjctsInFolder(uint folderID)
        {
            string cmd = "select * from mediaobject where fatherFolderID=@folderID order by mediaName;";
            List<DSMediaobject> media = new List<DSMediaobject>();
            DbDataReader reader = null;
            try
            {
                reader = CreateReader(cmd, "@folderID", folderID);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        DSMediaobject obj = new DSMediaobject(uint.Parse(reader.GetValue(0).ToString()));
                        obj.MediaName = reader.GetString(1);
                        obj.FullName = reader.GetString(2);
                        obj.CreationDate = reader.GetDateTime(3);
                        obj.FileSize = reader.GetInt64(4);
                        obj.Type = (DSMediaType)Enum.ToObject(typeof(DSMediaType), reader.GetInt32(5));
                        obj.FatherFolderId = uint.Parse(reader.GetValue(6).ToString());
                        obj.OperatorId = uint.Parse(reader.GetValue(7).ToString());
                        obj.StreamUrl = reader.GetString(8);
                        obj.RSSUrl = reader.GetString(9);
                        obj.WebsiteUrl = reader.GetString(10);
                        obj.Duration = new TimeSpan(long.Parse(reader.GetValue(11).ToString()) * 10000);
                        obj.PageCount = reader.GetInt32(12);
                        obj.TextobjectText = reader.GetString(13);
                        media.Add(obj);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            // build folder path
            foreach (DSMediaobject d in media)
                d.FolderPath = BuildDirectoryPath("", d.FatherFolderId); 
             
            return media;
        }

        /// <summary>
        /// Writes all thirteen data columns from the object and stamps LastUpdated on success; the
        /// database assigns the id, which is not read back, so the caller's object keeps whatever
        /// ID it had.
        /// </summary>
        public bool InsertMediaObject(DSMediaobject obj)
        {
            try
            {
                string cmd = "insert into mediaobject (mediaName, fullname, creationDate, fileSize, mediaTypeID, fatherFolderID, operatorID, streamURL, rssURL, websiteURL, duration, pageCount, textobjectText) " +
                             "values (@mediaName, @fullname, @creationDate, @fileSize, @mediaTypeID, @fatherFolderID, @operatorID, @streamUrl, @rssUrl, @websiteUrl, @duration, @pageCount, @textObjectText);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@mediaName", obj.MediaName);
                parameters.Add("@fullname", obj.FullName);
                parameters.Add("@creationDate", obj.CreationDate);
                parameters.Add("@fileSize", obj.FileSize);
                parameters.Add("@mediaTypeID", (int)obj.Type);
                // The folder id is bound as a number, so a top-level object is stored with 0 in
                // its parent column.
                parameters.Add("@fatherFolderID", obj.FatherFolderId);
                parameters.Add("@operatorID", obj.OperatorId);
                parameters.Add("@streamUrl", obj.StreamUrl);
                parameters.Add("@rssUrl", obj.RSSUrl);
                parameters.Add("@websiteUrl", obj.WebsiteUrl);
                // Stored as whole milliseconds, the unit the readers convert back to ticks with
                // the factor 10000.
                parameters.Add("@duration", (long)obj.Duration.TotalMilliseconds);
                parameters.Add("@pageCount", obj.PageCount);
                parameters.Add("@textObjectText", obj.TextobjectText);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Overwrites every data column of the row with the given ID; nothing is merged with the
        /// stored row, so each field of the object must already hold the wanted value.
        /// </summary>
        public bool UpdateMediaObject(DSMediaobject obj)
        {
            try
            {
                string cmd = "update mediaobject set mediaName=@mediaName, fullname=@fullname, creationDate=@creationDate, fileSize=@fileSize, mediaTypeID=@mediaTypeID, fatherFolderID=@fatherFolderID, operatorID=@operatorID, streamURL=@streamUrl, rssURL=@rssUrl, websiteURL=@websiteUrl, duration=@duration, pageCount=@pageCount, textobjectText=@textObjectText where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", obj.ID);
                parameters.Add("@mediaName", obj.MediaName);
                parameters.Add("@fullname", obj.FullName);
                parameters.Add("@creationDate", obj.CreationDate);
                parameters.Add("@fileSize", obj.FileSize);
                parameters.Add("@mediaTypeID", obj.Type);
                parameters.Add("@fatherFolderID", obj.FatherFolderId);
                parameters.Add("@operatorID", obj.OperatorId);
                parameters.Add("@streamUrl", obj.StreamUrl);
                parameters.Add("@rssUrl", obj.RSSUrl);
                parameters.Add("@websiteUrl", obj.WebsiteUrl);
                parameters.Add("@duration", (long)obj.Duration.TotalMilliseconds);
                parameters.Add("@pageCount", obj.PageCount);
                parameters.Add("@textObjectText", obj.TextobjectText);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Renames a file within a folder and derives the display name by dropping the last
        /// extension. For clip.final.mp4 the media name becomes clip.final; a name with no dot, or
        /// whose only dot is its first character such as .hidden, is used unchanged because the
        /// dot's index must be above 0.
        /// </summary>
        public bool UpdateMediaObject(string newFullName, string oldFullName, uint fatherFolderId)
        {
            try
            {
                string cmd = "update mediaobject set mediaName=@newMediaName, fullname=@newFullname where fullname=@fullname and fatherFolderID=@fatherFolderID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                int index = newFullName.LastIndexOf('.');
                string newMediaName = newFullName;
                if (index > 0)
                    newMediaName = newFullName.Substring(0, index);
                parameters.Add("@newMediaName", newMediaName);
                parameters.Add("@newFullname", newFullName);
                parameters.Add("@fullname", oldFullName);
                parameters.Add("@fatherFolderID", fatherFolderId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves objects with this file name from one folder id to another; both ids are bound as
        /// numbers, so 0 is stored and matched as 0.
        /// </summary>
        public bool UpdateMediaObject(string filename, uint oldFatherFolderId, uint newFatherFolderId)
        {
            try
            {
                string cmd = "update mediaobject set fatherFolderID=@newFatherFolderID where fullname=@fullname and fatherFolderID=@oldFatherFolderID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@fullname", filename);
                parameters.Add("@oldFatherFolderID", oldFatherFolderId);
                parameters.Add("@newFatherFolderID", newFatherFolderId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the media row with this id and stamps LastUpdated on success; playlist entries
        /// are not deleted by this statement.
        /// </summary>
        public bool DeleteMediaObject(uint id)
        {
            try
            {
                string cmd = "delete from mediaobject where ID=@ID;";
                bool success = ExecuteCommand(cmd, "@ID", id) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes by full file name within one folder; several rows with the same name there are
        /// all removed.
        /// </summary>
        public bool DeleteMediaObject(string filename, uint folderId)
        {
            try
            {
                string cmd = "delete from mediaobject where fullName=@fullName and fatherFolderID=@fatherFolderID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@fullName", filename);
                parameters.Add("@fatherFolderID", folderId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts all media objects; a failed query also yields 0.
        /// </summary>
        public int CountMediaObjects()
        {
            int retVal = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select count(*) from mediaobject;";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        retVal = reader.GetInt32(0);
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Counts the media objects created by one operator, using the operator column that
        /// InsertMediaObject writes.
        /// </summary>
        public int CountMediaObjects(uint operatorId)
        {
            int retVal = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select count(*) from mediaobject where operatorID=@operatorID;";
                reader = CreateReader(cmd, "@operatorID", operatorId);
                if (reader != null)
                {
                    if (reader.Read())
                        retVal = reader.GetInt32(0);
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        #endregion

        #region Playlists

        /// <summary>
        /// Loads every playlist; columns 0 to 4 map to id, name, duration, creator id and creation
        /// date.
        /// </summary>
        public List<DSPlaylist> AllPlaylists
        {
            get
            {
                List<DSPlaylist> playlists = new List<DSPlaylist>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from playlist;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            DSPlaylist p = new DSPlaylist(
                                uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                long.Parse(reader.GetValue(2).ToString()), // convert integer to long
                                uint.Parse(reader.GetValue(3).ToString()),
                                reader.GetDateTime(4)
                                );
                            playlists.Add(p);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return playlists;
            }
        }

        /// <summary>
        /// Hides the automatically named playlists: LIKE 'unnamed%' drops unnamed, unnamed0 and
        /// unnamed12, and also any other playlist whose name begins with that text.
        /// </summary>
        public List<DSPlaylist> NamedPlaylists
        {
            get
            {
                List<DSPlaylist> playlists = new List<DSPlaylist>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from playlist where name NOT LIKE 'unnamed%';";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            DSPlaylist p = new DSPlaylist(
                                uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                long.Parse(reader.GetValue(2).ToString()), // convert integer to long
                                uint.Parse(reader.GetValue(3).ToString()),
                                reader.GetDateTime(4)
                                );
                            playlists.Add(p);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return playlists;
            }
        }

        /// <summary>
        /// Returns the playlist with this id or null; the id argument is passed to the constructor
        /// instead of column 0.
        /// </summary>
        public DSPlaylist PlaylistAt(uint playlistID)
        {
            DSPlaylist p = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from playlist where ID=@ID;";
                reader = CreateReader(cmd, "@ID", playlistID);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        p = new DSPlaylist(
                            playlistID,
                            reader.GetString(1),
                            long.Parse(reader.GetValue(2).ToString()), // convert integer to long
                            uint.Parse(reader.GetValue(3).ToString()),
                            reader.GetDateTime(4)
                            );
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return p;
        }

        /// <summary>
        /// Exact-name lookup, also used to test whether a name is taken; returns null when no row
        /// matches. The returned object carries the name argument rather than the stored column.
        /// </summary>
        public DSPlaylist PlaylistByName(string playlistName)
        {
            DSPlaylist p = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from playlist where name=@playlistName;";
                reader = CreateReader(cmd, "@playlistName", playlistName);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        p = new DSPlaylist(
                            uint.Parse(reader.GetValue(0).ToString()),
                            playlistName,
                            long.Parse(reader.GetValue(2).ToString()), // convert integer to long
                            uint.Parse(reader.GetValue(3).ToString()),
                            reader.GetDateTime(4)
                            );
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return p;
        }

        /// <summary>
        /// Returns the name of the most recently created playlist whose name starts with namePart,
        /// or namePart itself when none exists; InsertUnnamedPlaylist uses it to find the latest
        /// counter.
        /// </summary>
        string LastPlaylistName(string namePart)
        {
            string name = namePart;
            DbDataReader reader = null;
            try
            {
                string cmd = "select name from playlist where name like @namepart order by createDate desc;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The % wildcard turns this into a prefix match; underscore and percent characters
                // inside namePart are also read as wildcards by LIKE.
                parameters.Add("@namepart", namePart + "%");
                reader = CreateReader(cmd, parameters);
                if (reader != null && reader.Read())
                {
                    name = reader.GetString(0);
                }
                reader.Close();
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return name;
        }

        /// <summary>
        /// Picks the next free name of the form unnamedN and inserts the playlist under it. With no
        /// such playlist yet, unnamed is used. If unnamed exists and is the latest, stripping the
        /// base name leaves an empty string, int.Parse throws and unnamed0 is tried; with unnamed0
        /// as the latest, its counter 0 becomes 1 and unnamed1 is tried. The loop ends at the first
        /// name with no row.
        /// </summary>
        public uint InsertUnnamedPlaylist(long duration, uint creatorID, DateTime createDate)
        {
            string name = unnamedPlaylistName;
            // PlaylistByName is asked before each candidate, so the loop stops on the first name
            // that has no row.
            while (PlaylistByName(name) != null)
            {
                // Replace removes every occurrence of the base name, not only the prefix, so only
                // a purely numeric remainder parses as a counter.
                string cnt = LastPlaylistName(name).Replace(unnamedPlaylistName, "");
                try
                {
                    int i = int.Parse(cnt);
                    i++;
                    name = unnamedPlaylistName + i;
                }
                catch
                {
                    // A remainder that is not a number appends 0 to the current candidate instead,
                    // so the loop still moves on to a different name.
                    name = name + "0";
                }
            }
            return InsertPlaylist(name, duration, creatorID, createDate);
        }

        /// <summary>
        /// Makes the name unique by appending 0 until no playlist has it, inserts the row, then
        /// reads the id back by that name. Returns 0 when nothing was inserted or any step throws.
        /// </summary>
        uint InsertPlaylist(string name, long duration, uint creatorID, DateTime createDate)
        {
            uint id = 0;
            try
            {
                // Appending repeats until the name is free: if name and name0 both exist, name00
                // is used.
                while (PlaylistByName(name) != null)
                    name = name + "0";
                string cmd = "insert into playlist (name, duration, creatorID, createDate) values (@name, @duration, @creatorId, @createDate);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@name", name);
                parameters.Add("@duration", duration);
                parameters.Add("@creatorId", creatorID);
                parameters.Add("@createDate", createDate);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // PlaylistByName returns null if the row cannot be read back; the
                    // NullReferenceException that follows is caught below and turns the result
                    // into 0.
                    id = PlaylistByName(name).ID;
                    LastUpdated = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                id = 0;
            }
            return id;
        }

        /// <summary>
        /// Deletes the playlist row and stamps LastUpdated on success; its entries in
        /// playlist_mediaObject are removed by DeletePlaylistEntries, not by this statement.
        /// </summary>
        public bool DeletePlaylist(uint playlistId)
        {
            try
            {
                string cmd = "delete from playlist where ID=@playlistId;";
                bool success = ExecuteCommand(cmd, "@playlistId", playlistId) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        /// <summary>
        /// Removes every entry of a playlist; a playlist with no entries reports false because no
        /// row was affected.
        /// </summary>
        public bool DeletePlaylistEntries(uint playlistId)
        {
            try
            {
                string cmd = "delete from playlist_mediaObject where playlistID=@playlistId;";
                bool success = ExecuteCommand(cmd, "@playlistId", playlistId) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        /// <summary>
        /// Renames by id without checking whether another playlist already uses the new name.
        /// </summary>
        public bool UpdatePlaylistName(uint playlistId, string newName)
        {
            try
            {
                string cmd = "update playlist set name=@newName where ID=@playlistId;";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@newName", newName);
                parameters.Add("@playlistId", playlistId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// An assignment is keyed by appointment, display and media field name; returns 0 when that
        /// field has no playlist or the query fails.
        /// </summary>
        public uint PlaylistOfMediafield(uint appointmentId, uint slaveId, string fieldname)
        {
            uint playlistId = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select playlistID from app_field_playlist where appointmentID=@appointmentId and slaveID=@slaveId and mediafieldName=@fieldname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@appointmentId", appointmentId);
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@fieldname", fieldname);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        playlistId = uint.Parse(reader.GetValue(0).ToString());
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return playlistId;
        }

        /// <summary>
        /// Reads the random-order flag of the same assignment; false when there is no assignment.
        /// </summary>
        public bool PlaylistOfMediafieldIsRandom(uint appointmentId, uint slaveId, string fieldname)
        {
            bool isRandom = false;
            DbDataReader reader = null;
            try
            {
                string cmd = "select isRandom from app_field_playlist where appointmentID=@appointmentId and slaveID=@slaveId and mediafieldName=@fieldname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@appointmentId", appointmentId);
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@fieldname", fieldname);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        isRandom = reader.GetBoolean(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return isRandom;
        }

        /// <summary>
        /// Inserts a new assignment with loopPlaylist always true and stamps LastUpdated on
        /// success; an existing assignment for the same key is not replaced by this insert.
        /// </summary>
        public bool AssignPlaylistToMediafield(uint appointmentId, uint slaveId, string fieldname, uint playlistId, bool isRandom)
        {
            try
            {
                string cmd = "insert into app_field_playlist (appointmentID, slaveID, playlistID, loopPlaylist, mediafieldName, isRandom) values (@appointmentId, @slaveId, @playlistId, true, @fieldname, @isRandom);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@appointmentId", appointmentId);
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@fieldname", fieldname);
                parameters.Add("@isRandom", isRandom);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the assignment of one field of one display in one appointment.
        /// </summary>
        public bool DeletePlaylistOfMediafield(uint appointmentId, uint slaveId, string fieldname)
        {
            try
            {
                string cmd = "delete from app_field_playlist where appointmentID=@appointmentId and slaveID=@slaveId and mediafieldName=@fieldname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@appointmentId", appointmentId);
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@fieldname", fieldname);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Changes only the playlist id of an assignment; its loop and random flags keep their
        /// stored values.
        /// </summary>
        public bool UpdatePlaylistOfMediafield(uint appointmentId, uint slaveId, string fieldname, uint playlistId)
        {
            try
            {
                string cmd = "update app_field_playlist set playlistID=@playlistId where appointmentID=@appointmentId and slaveID=@slaveId and mediafieldName=@fieldname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@appointmentId", appointmentId);
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@fieldname", fieldname);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes every field assignment of one appointment across all displays.
        /// </summary>
        public bool DeletePlaylistsByAppID(uint appointmentId)
        {
            try
            {
                string cmd = "delete from app_field_playlist where appointmentID=@appointmentId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@appointmentId", appointmentId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the entries in order-number order, with each MediaObject resolved afterwards,
        /// which costs one extra query per entry plus its folder path lookups.
        /// </summary>
        public List<DSPlaylistEntry> PlaylistEntriesAt(uint playlistId)
        {
            List<DSPlaylistEntry> entries = new List<DSPlaylistEntry>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from playlist_mediaObject where playlistID=@playlistId order by orderNumber;";
                reader = CreateReader(cmd, "@playlistId", playlistId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // Column 0 is not read; columns 1 to 7 feed the constructor as media id,
                        // order number (read as a 16-bit value), duration, loop flag, page
                        // duration, fade duration and mute flag.
                        DSPlaylistEntry e = new DSPlaylistEntry(
                            uint.Parse(reader.GetValue(1).ToString()),
                            reader.GetInt16(2),
                            long.Parse(reader.GetValue(3).ToString()),
                            reader.GetBoolean(4),
                            uint.Parse(reader.GetValue(5).ToString()),
                            uint.Parse(reader.GetValue(6).ToString()),
                            reader.GetBoolean(7)
                            );
                        entries.Add(e);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            // Resolved after Close so MediaObjectAt's queries do not run while this reader is
            // open; an entry whose media object no longer exists gets null.
            foreach (DSPlaylistEntry pe in entries)
                pe.MediaObject = MediaObjectAt(pe.MediaObjectID);
            return entries;
        }

        /// <summary>
        /// Returns the first entry of this media object in the playlist; when the same media
        /// appears at several positions, only one of them is returned.
        /// </summary>
        public DSPlaylistEntry PlaylistEntryAt(uint playlistId, uint mediaObjectId)
        {
            DSPlaylistEntry e = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from playlist_mediaObject where playlistID=@playlistId and mediaobjectID = @mediaObjectId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@mediaObjectId", mediaObjectId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        e = new DSPlaylistEntry(
                            uint.Parse(reader.GetValue(1).ToString()),
                            reader.GetInt16(2),
                            long.Parse(reader.GetValue(3).ToString()),
                            reader.GetBoolean(4),
                            uint.Parse(reader.GetValue(5).ToString()),
                            uint.Parse(reader.GetValue(6).ToString()),
                            reader.GetBoolean(7)
                            );
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + ex.Message);
            }
            if (e != null)
                e.MediaObject = MediaObjectAt(e.MediaObjectID);
            return e;
        }

        /// <summary>
        /// Inserts at the entry's own order number without moving other entries, so the caller has
        /// to supply a free position.
        /// </summary>
        public bool InsertPlaylistEntry(uint playlistId, DSPlaylistEntry entry)
        {
            try
            {
                string cmd = "insert into playlist_mediaObject (playlistID, mediaobjectID, orderNumber, duration, loopMedia, pageDuration, fadeDuration, muteAudio) values (@playlistId, @mediaObjectId, @orderNumber, @duration, @loopMedia, @pageDuration, @fadeDuration, @muteAudio);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@mediaObjectId", entry.MediaObjectID);
                parameters.Add("@orderNumber", entry.Ordernumber);
                parameters.Add("@duration", entry.DurationInMilliseconds);
                parameters.Add("@loopMedia", entry.LoopMedia);
                parameters.Add("@pageDuration", entry.PageDuration);
                parameters.Add("@fadeDuration", entry.FadeDuration);
                parameters.Add("@muteAudio", entry.MuteAudio);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the entry at one position and closes the gap by moving every later entry down by
        /// one. With positions 0, 1, 2 and 3 and position 1 deleted, the entries at 2 and 3 become
        /// 1 and 2. If the delete matches no row nothing is moved and false is returned.
        /// </summary>
        public bool DeleteFromPlaylist(uint playlistId, uint mediaObjectId, int orderNumber)
        {
            try
            {
                string cmd = "delete from playlist_mediaObject where playlistID=@playlistId and mediaobjectID=@mediaObjectId and orderNumber=@orderNumber;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@mediaObjectId", mediaObjectId);
                parameters.Add("@orderNumber", orderNumber);
                bool success = false;
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // Entries are re-read after the delete, so the removed one is no longer among
                    // them.
                    List<DSPlaylistEntry> entries = PlaylistEntriesAt(playlistId);
                    success = true;
                    // Entries arrive in ascending order, so 2 moves to 1 before 3 moves to 2 and
                    // each target position is already free when it is written.
                    foreach (DSPlaylistEntry entry in entries)
                    {
                        if (entry.Ordernumber > orderNumber)
                        {
                            success = UpdateOrderNumber(playlistId, entry.MediaObjectID, entry.Ordernumber - 1);
                            // A failed move returns false at once; moves already made stay in the
                            // database.
                            if (!success)
                                return false;
                        }
                    }
                    LastUpdated = DateTime.Now;
                }
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves one entry down by one place: the WHERE matches the row currently at newOrderNumber
        /// + 1, so no other row of the same media in this playlist is touched.
        /// </summary>
        bool UpdateOrderNumber(uint playlistId, uint mediaObjectId, int newOrderNumber)
        {
            try
            {
                string cmd = "update playlist_mediaObject set orderNumber=@newOrderNumber where playlistID=@playlistId and mediaobjectID = @mediaObjectId and orderNumber=@newOrderNumber+1;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newOrderNumber", newOrderNumber);
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@mediaObjectId", mediaObjectId);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Updates the timing and flag columns of the entry at orderNumber; the order number and
        /// the media object themselves stay unchanged.
        /// </summary>
        public bool UpdatePlaylistEntry(uint playlistId, DSPlaylistEntry entry, int orderNumber)
        {
            try
            {
                string cmd = "update playlist_mediaObject set duration=@duration, loopMedia=@loopMedia, pageDuration=@pageDuration, fadeDuration=@fadeDuration, muteAudio=@muteAudio where playlistID=@playlistId and mediaobjectID=@mediaObjectId and orderNumber=@orderNumber;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@duration", entry.DurationInMilliseconds);
                parameters.Add("@loopMedia", entry.LoopMedia);
                parameters.Add("@pageDuration", entry.PageDuration);
                parameters.Add("@fadeDuration", entry.FadeDuration);
                parameters.Add("@orderNumber", orderNumber);
                parameters.Add("@playlistId", playlistId);
                parameters.Add("@mediaObjectId", entry.MediaObjectID);
                parameters.Add("@muteAudio", entry.MuteAudio);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Collects, for one display, every field assignment whose appointment covers the current
        /// moment, then completes each with the appointment's dates and start page and the
        /// playlist's entries. Returns null only when the reader could not be created; after an
        /// exception it returns whatever was built so far. The nested loads run several queries per
        /// assignment.
        /// </summary>
        public List<DSCurrentAppointment> CurrentAppointments(uint slaveId)
        {
            List<DSCurrentAppointment> retVal = new List<DSCurrentAppointment>();
            DbDataReader reader = null;
            try
            {
                // The inner query selects the appointments running at @slaveTime, with both start
                // and end inclusive.
                string cmd = "select * from app_field_playlist where slaveID=@slaveId and appointmentID in (select ID from appointment where dateTimeStart <= @slaveTime and dateTimeEnd >= @slaveTime Order by dateTimeStart DESC);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveId", slaveId);
                // DateTime.Now is this computer's clock, not the database server's NOW(), so the
                // window follows the local time.
                parameters.Add("@slaveTime", DateTime.Now);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // Column 0 is the appointment id, 2 the playlist id, 3 the loop flag and 4
                        // the field name; column 1 is the display id already passed in as slaveId.
                        uint appId = uint.Parse(reader.GetValue(0).ToString());
                        uint playlistId = uint.Parse(reader.GetValue(2).ToString());
                        bool loop = reader.GetBoolean(3);
                        string field = reader.GetString(4);
                        bool isRandom = false;
                        // isRandom at index 5 may be missing or NULL; any failure reading it gives
                        // false instead of dropping the assignment.
                        try
                        {
                            isRandom = reader.GetBoolean(5);
                        }
                        catch
                        {
                            isRandom = false;
                        }
                        DSCurrentAppointment c = new DSCurrentAppointment();
                        c.AppointmentId = appId;
                        c.PlaylistId = playlistId;
                        c.LoopPlaylistEntries = loop;
                        c.FieldName = field;
                        c.IsRandom = isRandom;
                        retVal.Add(c);
                    }
                    reader.Close();
                }
                else
                {
                    // Only this case returns null; a query with no matching rows returns an empty
                    // list.
                    return null;
                }
                // Runs after the reader is closed because AppointmentAt and PlaylistEntriesAt run
                // their own queries. If an appointment has vanished, AppointmentAt returns null
                // and the access to a.ID throws, ending the loop in the catch.
                foreach (DSCurrentAppointment c in retVal)
                {
                    DSAppointment a = AppointmentAt(c.AppointmentId);
                    c.AppointmentId = a.ID;
                    c.DateTimeEnd = a.EndDate;
                    c.DateTimeStart = a.StartDate;
                    c.SlaveId = slaveId;
                    c.PlaylistEntries = PlaylistEntriesAt(c.PlaylistId);
                    c.StartPageName = a.StartPageName;
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Works like CurrentAppointments but selects assignments whose appointment starts within
        /// the next hoursInFuture hours. With 2 at 10:00, starts from 10:00 to 12:00 inclusive
        /// qualify, while one already running since 09:30 does not. A null reader yields an empty
        /// list here, not null.
        /// </summary>
        internal List<DSCurrentAppointment> NextAppointments(uint slaveId, uint hoursInFuture)
        {
            List<DSCurrentAppointment> retVal = new List<DSCurrentAppointment>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from app_field_playlist where slaveID=@slaveId and appointmentID in (select ID from appointment where dateTimeStart <= @startTime and dateTimeStart >= @currentTime Order by dateTimeStart DESC);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveId", slaveId);
                // Both bounds come from this computer's clock, taken at two slightly different
                // moments.
                parameters.Add("@startTime", DateTime.Now.AddHours(hoursInFuture));
                parameters.Add("@currentTime", DateTime.Now);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint appId = uint.Parse(reader.GetValue(0).ToString());
                        uint playlistId = uint.Parse(reader.GetValue(2).ToString());
                        bool loop = reader.GetBoolean(3);
                        string field = reader.GetString(4);
                        bool isRandom = false;
                        try
                        {
                            isRandom = reader.GetBoolean(5);
                        }
                        catch
                        {
                            isRandom = false;
                        }
                        DSCurrentAppointment c = new DSCurrentAppointment();
                        c.AppointmentId = appId;
                        c.PlaylistId = playlistId;
                        c.LoopPlaylistEntries = loop;
                        c.FieldName = field;
                        c.IsRandom = isRandom;
                        retVal.Add(c);
                    }
                    reader.Close();
                }
                foreach (DSCurrentAppointment c in retVal)
                {
                    DSAppointment a = AppointmentAt(c.AppointmentId);
                    c.AppointmentId = a.ID;
                    c.DateTimeEnd = a.EndDate;
                    c.DateTimeStart = a.StartDate;
                    c.SlaveId = slaveId;
                    c.PlaylistEntries = PlaylistEntriesAt(c.PlaylistId);
                    c.StartPageName = a.StartPageName;
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        #endregion

        #region OperatorGroups

        /// <summary>
        /// Loads all operator groups with fourteen columns: id, name and twelve permission flags.
        /// When any flag cannot be read, for example because later flag columns are missing or
        /// NULL, the row is rebuilt with the first six flags as stored and the last six set to
        /// true; if that also fails, the exception ends the loop in the outer catch.
        /// </summary>
        public List<DSOperatorGroup> OperatorGroups
        {
            get
            {
                List<DSOperatorGroup> retVal = new List<DSOperatorGroup>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from operatorgroup;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                retVal.Add(new DSOperatorGroup(uint.Parse(reader.GetValue(0).ToString()),
                                    reader.GetString(1),
                                    reader.GetBoolean(2),
                                    reader.GetBoolean(3),
                                    reader.GetBoolean(4),
                                    reader.GetBoolean(5),
                                    reader.GetBoolean(6),
                                    reader.GetBoolean(7),
                                    reader.GetBoolean(8),
                                    reader.GetBoolean(9),
                                    reader.GetBoolean(10),
                                    reader.GetBoolean(11),
                                    reader.GetBoolean(12),
                                    reader.GetBoolean(13)));
                            }
                            catch
                            {
                                // Fallback row: flags 2 to 7 come from the table, and the six
                                // later permissions are granted.
                                try
                                {
                                    retVal.Add(new DSOperatorGroup(uint.Parse(reader.GetValue(0).ToString()),
                                        reader.GetString(1),
                                        reader.GetBoolean(2),
                                        reader.GetBoolean(3),
                                        reader.GetBoolean(4),
                                        reader.GetBoolean(5),
                                        reader.GetBoolean(6),
                                        reader.GetBoolean(7),
                                        true,
                                        true,
                                        true,
                                        true,
                                        true,
                                        true));
                                }
                                catch (Exception ex) { throw ex; }
                            }
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Single-group version of the OperatorGroups mapping, with the same all-true fallback for
        /// the last six flags; returns null when the id is unknown.
        /// </summary>
        public DSOperatorGroup OperatorGroupAt(uint id)
        {
            DSOperatorGroup g = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from operatorgroup where id = @ID;";
                reader = CreateReader(cmd, "@ID", id);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        try
                        {
                            g = new DSOperatorGroup(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                reader.GetBoolean(2),
                                reader.GetBoolean(3),
                                reader.GetBoolean(4),
                                reader.GetBoolean(5),
                                reader.GetBoolean(6),
                                reader.GetBoolean(7),
                                reader.GetBoolean(8),
                                reader.GetBoolean(9),
                                reader.GetBoolean(10),
                                reader.GetBoolean(11),
                                reader.GetBoolean(12),
                                reader.GetBoolean(13));
                        }
                        catch
                        {
                            try
                            {
                                g = new DSOperatorGroup(uint.Parse(reader.GetValue(0).ToString()),
                                    reader.GetString(1),
                                    reader.GetBoolean(2),
                                    reader.GetBoolean(3),
                                    reader.GetBoolean(4),
                                    reader.GetBoolean(5),
                                    reader.GetBoolean(6),
                                    reader.GetBoolean(7),
                                    true,
                                    true,
                                    true,
                                    true,
                                    true,
                                    true);
                            }
                            catch (Exception ex) { throw ex; }
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return g;
        }

        /// <summary>
        /// Builds a root node without text or tag whose children are group nodes (image 2, tag
        /// group id), each holding its operators (image 3, tag operator id); one operator query
        /// runs per group.
        /// </summary>
        public TreeNode OperatorGroupsAsTreeNode
        {
            get
            {
                TreeNode maingroup = new TreeNode();
                foreach (DSOperatorGroup group in OperatorGroups)
                {
                    List<TreeNode> opnodes = OperatorsAsTreeNode(group.ID);
                    TreeNode groupnode = new TreeNode(group.Groupname);
                    groupnode.Tag = group.ID;
                    groupnode.ImageIndex = groupnode.SelectedImageIndex = 2;
                    groupnode.Nodes.AddRange(opnodes.ToArray());
                    maingroup.Nodes.Add(groupnode);
                }
                return maingroup;
            }
        }

        /// <summary>
        /// Inserts a group with its twelve permission flags and returns an id found by name, or 0
        /// on failure. Duplicate names are not rejected here, and the id returned is that of the
        /// first group with this name in the order the table returns them.
        /// </summary>
        public uint InsertOperatorGroup(string groupname, bool mAdd, bool mDelete, bool mMove, 
            bool aAdd, bool aDelete, bool aEdit, bool sysAdmin, bool opAdmin, bool dispAdmin,
            bool folderAdd, bool folderMove, bool folderDelete)
        {
            try
            {
                string cmd = "insert into operatorgroup (groupname, mediaAdd, mediaDelete, mediaMove, appointmentAdd, appointmentDelete, appointmentEdit, systemAdmin, operatorAdmin, displayAdmin, folderAdd, folderMove, folderDelete) values (@groupname, @mediaAdd, @mediaDelete, @mediaMove, @appointmentAdd, @appointmentDelete, @appointmentEdit, @systemAdmin, @operatorAdmin, @displayAdmin, @folderAdd, @folderMove, @folderDelete);";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@groupname", groupname);
                parameters.Add("@mediaAdd", mAdd);
                parameters.Add("@mediaDelete", mDelete);
                parameters.Add("@mediaMove", mMove);
                parameters.Add("@appointmentAdd", aAdd);
                parameters.Add("@appointmentDelete", aDelete);
                parameters.Add("@appointmentEdit", aEdit);
                parameters.Add("@systemAdmin", sysAdmin);
                parameters.Add("@operatorAdmin", opAdmin);
                parameters.Add("@displayAdmin", dispAdmin);
                parameters.Add("@folderAdd", folderAdd);
                parameters.Add("@folderMove", folderMove);
                parameters.Add("@folderDelete", folderDelete);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // The id is found by scanning every group for the name, which reruns the full
                    // OperatorGroups query.
                    foreach (DSOperatorGroup group in OperatorGroups)
                    {
                        if (group.Groupname == groupname)
                            return group.ID;
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Refuses the rename when any group already uses the new name, including the group being
        /// renamed, so renaming a group to its own name returns false.
        /// </summary>
        public bool UpdateOperatorGroup(uint groupId, string newGroupName)
        {
            try
            {
                foreach (DSOperatorGroup group in OperatorGroups)
                {
                    if (group.Groupname == newGroupName)
                        return false;
                }
                string cmd = "update operatorgroup set groupname=@newGroupName where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newGroupName", newGroupName);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Overwrites the name and all twelve flags of one group; unlike the rename-only overload
        /// it does not look for a duplicate name.
        /// </summary>
        public bool UpdateOperatorGroup(uint groupId, string newGroupName, bool mAdd, bool mDelete, bool mMove, 
            bool aAdd, bool aDelete, bool aEdit, bool sysAdmin, bool opAdmin, bool dispAdmin,
            bool folderAdd, bool folderMove, bool folderDelete)
        {
            try
            {
                string cmd = "update operatorgroup set groupname=@newGroupName, mediaAdd=@mediaAdd, mediaDelete=@mediaDelete, mediaMove=@mediaMove, appointmentAdd=@appointmentAdd, appointmentDelete=@appointmentDelete, appointmentEdit=@appointmentEdit, displayAdmin=@displayAdmin, operatorAdmin=@operatorAdmin, systemAdmin=@systemAdmin, folderAdd=@folderAdd, folderMove=@folderMove, folderDelete=@folderDelete where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@newGroupName", newGroupName);
                parameters.Add("@mediaAdd", mAdd);
                parameters.Add("@mediaDelete", mDelete);
                parameters.Add("@mediaMove", mMove);
                parameters.Add("@appointmentAdd", aAdd);
                parameters.Add("@appointmentDelete", aDelete);
                parameters.Add("@appointmentEdit", aEdit);
                parameters.Add("@displayAdmin", dispAdmin);
                parameters.Add("@operatorAdmin", opAdmin);
                parameters.Add("@systemAdmin", sysAdmin);
                parameters.Add("@folderAdd", folderAdd);
                parameters.Add("@folderMove", folderMove);
                parameters.Add("@folderDelete", folderDelete);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Refuses to delete when only one group, or none, exists, so a delete through this method
        /// never removes the last group.
        /// </summary>
        public bool DeleteOperatorGroup(uint groupId)
        {
            try
            {
                // OperatorGroups loads every group only to count them; a count above 1 means
                // another group remains after the delete.
                if (OperatorGroups.Count > 1)
                {
                    string cmd = "delete from operatorgroup where ID=@ID;";
                    return ExecuteCommand(cmd, "@ID", groupId) > 0;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Maps operator rows by position: 0 id, 1 to 4 passed to the constructor as text, 5 and 6
        /// the creation and last operation dates, 7 the optional e-mail and 8 the group id.
        /// </summary>
        public List<DSOperator> Operators
        {
            get
            {
                List<DSOperator> operators = new List<DSOperator>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from operator;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            string email = "";
                            // Only column 7 is checked for NULL; an absent e-mail becomes an empty
                            // string, while a NULL in another text column makes the read throw.
                            if (!reader.IsDBNull(7))
                                email = reader.GetString(7);
                            DSOperator op = new DSOperator(uint.Parse(reader.GetValue(0).ToString()),
                                    reader.GetString(1),
                                    reader.GetString(2),
                                    reader.GetString(3),
                                    reader.GetString(4),
                                    email,
                                    uint.Parse(reader.GetValue(8).ToString()));
                            op.CreationDate = reader.GetDateTime(5);
                            op.LastOperationDate = reader.GetDateTime(6);
                            operators.Add(op);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return operators;
            }
        }

        /// <summary>
        /// Lists the operators of one group with the same column mapping as Operators.
        /// </summary>
        public List<DSOperator> OperatorsAt(uint groupId)
        {
            List<DSOperator> operators = new List<DSOperator>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from operator where groupID = @groupID;";
                reader = CreateReader(cmd, "@groupID", groupId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        string email = "";
                        if (!reader.IsDBNull(7))
                            email = reader.GetString(7);
                        DSOperator op = new DSOperator(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                reader.GetString(2),
                                reader.GetString(3),
                                reader.GetString(4),
                                email,
                                uint.Parse(reader.GetValue(8).ToString()));
                        op.CreationDate = reader.GetDateTime(5);
                        op.LastOperationDate = reader.GetDateTime(6);
                        operators.Add(op);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return operators;
        }

        /// <summary>
        /// Returns the operator with this id, or null when none exists or the read fails.
        /// </summary>
        public DSOperator OperatorAt(uint operatorId)
        {
            DSOperator op = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from operator where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", operatorId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        string email = "";
                        if (!reader.IsDBNull(7))
                            email = reader.GetString(7);
                        op = new DSOperator(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                reader.GetString(2),
                                reader.GetString(3),
                                reader.GetString(4),
                                email,
                                uint.Parse(reader.GetValue(8).ToString()));
                        op.CreationDate = reader.GetDateTime(5);
                        op.LastOperationDate = reader.GetDateTime(6);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return op;
        }

        /// <summary>
        /// Credential lookup: the password text is bound as a parameter and the server hashes it
        /// with SHA1 before comparing, which is how InsertOperator and SetOperatorPassword store
        /// it. Returns null when the user name or password does not match.
        /// </summary>
        public DSOperator OperatorAt(string username, string password)
        {
            DSOperator op = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from operator where username=@username and password=SHA1(@password);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@username", username);
                parameters.Add("@password", password);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        string email = "";
                        if (!reader.IsDBNull(7))
                            email = reader.GetString(7);
                        op = new DSOperator(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                reader.GetString(2),
                                reader.GetString(3),
                                reader.GetString(4),
                                email,
                                uint.Parse(reader.GetValue(8).ToString()));
                        op.CreationDate = reader.GetDateTime(5);
                        op.LastOperationDate = reader.GetDateTime(6);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return op;
        }

        /// <summary>
        /// Finds an operator by user name within one group; InsertOperator uses it to read back a
        /// new operator's id.
        /// </summary>
        public DSOperator OperatorAt(uint groupId, string username)
        {
            DSOperator op = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from operator where groupID = @groupID and username=@username;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@groupID", groupId);
                parameters.Add("@username", username);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        string email = "";
                        if (!reader.IsDBNull(7))
                            email = reader.GetString(7);
                        op = new DSOperator(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                reader.GetString(2),
                                reader.GetString(3),
                                reader.GetString(4),
                                email,
                                uint.Parse(reader.GetValue(8).ToString()));
                        op.CreationDate = reader.GetDateTime(5);
                        op.LastOperationDate = reader.GetDateTime(6);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return op;
        }

        /// <summary>
        /// Operator nodes for one group: text is the user name, tag the operator id, image index 3.
        /// </summary>
        List<TreeNode> OperatorsAsTreeNode(uint groupId)
        {
            List<TreeNode> retVal = new List<TreeNode>();
            foreach (DSOperator op in OperatorsAt(groupId))
            {
                TreeNode node = new TreeNode(op.Username);
                node.Tag = op.ID;
                node.ImageIndex = node.SelectedImageIndex = 3;
                retVal.Add(node);
            }
            return retVal;
        }

        /// <summary>
        /// Creates an operator with both dates set to now and the password stored as the server's
        /// SHA1 of the given text, then reads the id back by group and user name.
        /// </summary>
        public uint InsertOperator(string username, string pwd, string firstname, string lastname, uint groupId, string eMail)
        {
            try
            {
                string cmd = "insert into operator (username, password, firstname, lastname, creationDate, lastOperationDate, groupID, email) values (@username, SHA1(@password), @firstname, @lastname, @creationDate, @lastOperationDate, @groupID, @email);";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@username", username);
                parameters.Add("@password", pwd);
                parameters.Add("@firstname", firstname);
                parameters.Add("@lastname", lastname);
                parameters.Add("@creationDate", DateTime.Now);
                parameters.Add("@lastOperationDate", DateTime.Now);
                parameters.Add("@groupID", groupId);
                parameters.Add("@email", eMail);
                if (ExecuteCommand(cmd, parameters) > 0)
                    return OperatorAt(groupId, username).ID;
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Replaces the stored password with the server's SHA1 of the new text; false when no
        /// operator has this id.
        /// </summary>
        public bool SetOperatorPassword(uint id, string pwd)
        {
            try
            {
                string cmd = "update operator set password=SHA1(@password) where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@password", pwd);
                parameters.Add("@ID", id);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Changes only the user name; no uniqueness check is made here.
        /// </summary>
        public bool UpdateOperator(uint id, string username)
        {
            try
            {
                string cmd = "update operator set username=@username where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@username", username);
                parameters.Add("@ID", id);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Changes first and last name together.
        /// </summary>
        public bool UpdateOperator(uint id, string firstname, string lastname)
        {
            try
            {
                string cmd = "update operator set firstname=@firstname, lastname=@lastname where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@firstname", firstname);
                parameters.Add("@lastname", lastname);
                parameters.Add("@ID", id);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the given last operation time; the caller supplies the value.
        /// </summary>
        public bool UpdateOperator(uint id, DateTime lastOperationDate)
        {
            try
            {
                string cmd = "update operator set lastOperationDate=@lastOperationDate where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@lastOperationDate", lastOperationDate);
                parameters.Add("@ID", id);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves an operator to another group by id.
        /// </summary>
        public bool UpdateOperator(uint id, uint groupId)
        {
            try
            {
                string cmd = "update operator set groupID=@groupID where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@groupID", groupId);
                parameters.Add("@ID", id);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the operator row by id; the result is the affected-row test used elsewhere.
        /// </summary>
        public bool DeleteOperator(uint id)
        {
            try
            {
                string cmd = "delete from operator where ID=@ID;";
                return ExecuteCommand(cmd, "@ID", id) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        #endregion

        #region Appointments

        /// <summary>
        /// Loads every appointment ordered by start, then marks series members: an appointment
        /// counts as part of a series when it has children or a parent. The marking runs after the
        /// reader is closed and calls CountChildAppointments once per appointment, which is
        /// answered from a one-second cache when asked again for the same id.
        /// </summary>
        public List<DSAppointment> Appointments
        {
            get
            {
                List<DSAppointment> retVal = new List<DSAppointment>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from appointment order by dateTimeStart;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            // An empty text form means the expiration column is NULL; the end date
                            // is then used as the expiration date and expDateUsed stays false.
                            bool expDateUsed = reader.GetValue(5).ToString() != "";
                            // The end date is read first so expDate always holds a date; the other
                            // appointment readers repeat this pattern.
                            DateTime expDate = reader.GetDateTime(2);
                            if (expDateUsed) expDate = reader.GetDateTime(5);
                            string intData = "";
                            // Column 7 holds the title, which the inserts write to the checksum
                            // column; NULL gives an empty title.
                            if (reader.GetValue(7).ToString() != "")
                                intData = reader.GetString(7);
                            uint fatherID = 0;
                            // Column 9 is the parent appointment id; NULL, for a standalone
                            // appointment or a series parent, maps to 0.
                            if (reader.GetValue(9).ToString() != "") fatherID = uint.Parse(reader.GetValue(9).ToString());
                            // The two colors come back through Int2Color, column 6 is the update
                            // stamp, column 8 the creator id, and the final false is the initial
                            // series flag, corrected after the reader is closed.
                            DSAppointment a = new DSAppointment(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetDateTime(1),
                                reader.GetDateTime(2),
                                Int2Color(reader.GetInt32(3)),
                                Int2Color(reader.GetInt32(4)),
                                expDateUsed,
                                expDate,
                                reader.GetDateTime(6),
                                intData,
                                uint.Parse(reader.GetValue(8).ToString()),
                                fatherID,
                                false);
                            // Column 11 is startPageName, added by RunUpdate; NULL becomes an
                            // empty string so callers get a non-null value.
                            if (!reader.IsDBNull(11)) a.StartPageName = reader.GetString(11); else a.StartPageName = "";
                            retVal.Add(a);
                        }
                        reader.Close();
                    }
                    foreach (DSAppointment a in retVal)
                    {
                        if (CountChildAppointments(a.ID) > 0 || a.ParentSeriesAppointmentId != 0)
                            a.IsSerie = true;
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns one appointment with its series flag set, or null when the id is unknown or the
        /// read fails.
        /// </summary>
        public DSAppointment AppointmentAt(uint id)
        {
            DSAppointment a = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from appointment where id = @ID;";
                reader = CreateReader(cmd, "@ID", id);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        bool expDateUsed = reader.GetValue(5).ToString() != "";
                        DateTime expDate = reader.GetDateTime(2);
                        if (expDateUsed) expDate = reader.GetDateTime(5);
                        string intData = "";
                        if (reader.GetValue(7).ToString() != "")
                            intData = reader.GetString(7);
                        uint fatherID = 0;
                        if (reader.GetValue(9).ToString() != "") fatherID = uint.Parse(reader.GetValue(9).ToString());
                        a = new DSAppointment(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetDateTime(1),
                            reader.GetDateTime(2),
                            Int2Color(reader.GetInt32(3)),
                            Int2Color(reader.GetInt32(4)),
                            expDateUsed,
                            expDate,
                            reader.GetDateTime(6),
                            intData,
                            uint.Parse(reader.GetValue(8).ToString()),
                            fatherID,
                            false);
                        if (!reader.IsDBNull(11)) a.StartPageName = reader.GetString(11); else a.StartPageName = "";
                    }
                    reader.Close();
                }
                // Series marking happens after Close because CountChildAppointments may run its
                // own query.
                if (a != null && (CountChildAppointments(a.ID) > 0 || a.ParentSeriesAppointmentId != 0))
                    a.IsSerie = true;
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return a;
        }

        /// <summary>
        /// Returns appointments that start on or after start and end before the day after end. With
        /// end at midnight starting day D, the upper bound becomes midnight starting day D+1, so
        /// the whole of day D is included.
        /// </summary>
        public List<DSAppointment> AppointmentsWithin(DateTime start, DateTime end)
        {
            List<DSAppointment> retVal = new List<DSAppointment>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from appointment where dateTimeStart>=@dateTimeStart and dateTimeEnd<@dateTimeEnd order by dateTimeStart;";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@dateTimeStart", start);
                parameters.Add("@dateTimeEnd", end.AddDays(1));
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        bool expDateUsed = reader.GetValue(5).ToString() != "";
                        DateTime expDate = reader.GetDateTime(2);
                        if (expDateUsed) expDate = reader.GetDateTime(5);
                        string intData = "";
                        if (reader.GetValue(7).ToString() != "")
                            intData = reader.GetString(7);
                        uint fatherID = 0;
                        if (reader.GetValue(9).ToString() != "") fatherID = uint.Parse(reader.GetValue(9).ToString());
                        DSAppointment a = new DSAppointment(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetDateTime(1),
                            reader.GetDateTime(2),
                            Int2Color(reader.GetInt32(3)),
                            Int2Color(reader.GetInt32(4)),
                            expDateUsed,
                            expDate,
                            reader.GetDateTime(6),
                            intData,
                            uint.Parse(reader.GetValue(8).ToString()),
                            fatherID,
                            false);
                        if (!reader.IsDBNull(11)) a.StartPageName = reader.GetString(11); else a.StartPageName = "";
                        retVal.Add(a);
                    }
                    reader.Close();
                }
                foreach (DSAppointment a in retVal)
                {
                    if (CountChildAppointments(a.ID) > 0 || a.ParentSeriesAppointmentId != 0)
                        a.IsSerie = true;
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Per-appointment cache of child counts: val1 is when the count was read and val2 is the
        /// count itself.
        /// </summary>
        Dictionary<uint, ValPair<DateTime, int>> cachedChildAppointmentCount = new Dictionary<uint, ValPair<DateTime, int>>();
        /// <summary>
        /// Time of the last sweep that removes stale cache entries; MinValue makes the first call
        /// sweep.
        /// </summary>
        DateTime lastCheck = DateTime.MinValue;
        /// <summary>
        /// Lifetime of a cache entry and also the interval between sweeps, in seconds.
        /// </summary>
        int cacheTimeInSeconds = 1;
        /// <summary>
        /// Minimal two-field pair used only for the cache values.
        /// </summary>
        private struct ValPair<T1, T2>
        {
            public T1 val1;
            public T2 val2;
        }
        /// <summary>
        /// Counts appointments whose parent is fatherAppId and serves repeats from the cache. A
        /// sweep drops entries older than one second, but sweeps run at most once per second, so an
        /// entry can be served for up to about two seconds. Example: a count read at t=0 comes from
        /// the cache at t=0.5; at t=1.2 a sweep finds it 1.2 s old, removes it, and the database is
        /// queried again.
        /// </summary>
        public int CountChildAppointments(uint fatherAppId)
        {
            // The sweep runs only when more than a second has passed since the last one, which
            // keeps expiry work off most calls.
            if (DateTime.Now - lastCheck > TimeSpan.FromSeconds(cacheTimeInSeconds))
            {
                // Keys are collected first and removed afterwards because a Dictionary cannot be
                // changed while it is being enumerated.
                List<uint> toBeRemoved = new List<uint>(cachedChildAppointmentCount.Count);
                foreach (KeyValuePair<uint, ValPair<DateTime, int>> pair in cachedChildAppointmentCount) // search cache for deprecated values
                {
                    if (DateTime.Now - pair.Value.val1 > TimeSpan.FromSeconds(cacheTimeInSeconds))
                    {
                        toBeRemoved.Add(pair.Key);
                    }
                }
                foreach (uint appID in toBeRemoved)
                {
                    cachedChildAppointmentCount.Remove(appID);
                }
                lastCheck = DateTime.Now;
            }
            ValPair<DateTime, int> vPair;
            // A hit returns at once without touching the database or renewing the entry's age.
            if (cachedChildAppointmentCount.TryGetValue(fatherAppId, out vPair))
            {
                return vPair.val2;
            }
            int retVal = 0;
            DbDataReader reader = null;
            try
            {
                // count(*) without grouping returns exactly one row, so the loop below reads a
                // single value.
                string cmd = "select count(*) from appointment where fatherAppointmentID=@fatherAppointmentID";
                reader = CreateReader(cmd, "@fatherAppointmentID", fatherAppId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        retVal = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            // A failed query still caches 0, so for up to the cache lifetime the same id reports
            // no children.
            vPair.val1 = DateTime.Now;
            vPair.val2 = retVal;
            cachedChildAppointmentCount[fatherAppId] = vPair;
            return retVal;
        }

        /// <summary>
        /// Returns the ids of a series' children in start order.
        /// </summary>
        public List<uint> ChildAppointmentIds(uint fatherAppId)
        {
            List<uint> retVal = new List<uint>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select ID from appointment where fatherAppointmentID=@fatherAppointmentID order by dateTimeStart;";
                reader = CreateReader(cmd, "@fatherAppointmentID", fatherAppId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint id = uint.Parse(reader.GetValue(0).ToString());
                        retVal.Add(id);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the distinct start times of a series' children in ascending order;
        /// UpdateChildAppointments reads their weekdays before rebuilding the series.
        /// </summary>
        public List<DateTime> ChildAppointmentDates(uint fatherAppId)
        {
            List<DateTime> retVal = new List<DateTime>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select dateTimeStart from appointment where fatherAppointmentID=@fatherAppointmentID order by dateTimeStart;";
                reader = CreateReader(cmd, "@fatherAppointmentID", fatherAppId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        DateTime date = reader.GetDateTime(0);
                        // Contains keeps the list distinct when several children share a start
                        // time.
                        if (!retVal.Contains(date))
                            retVal.Add(date);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Distinct start times of appointments strictly inside the range: both bounds are
        /// exclusive here and end is not extended by a day, unlike AppointmentsWithin.
        /// </summary>
        public List<DateTime> AppointmentsDates(DateTime start, DateTime end)
        {
            List<DateTime> retVal = new List<DateTime>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select dateTimeStart from appointment where dateTimeStart>@dateTimeStart and dateTimeEnd<@dateTimeEnd order by dateTimeStart;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@dateTimeStart", start);
                parameters.Add("@dateTimeEnd", end);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        DateTime date = reader.GetDateTime(0);
                        if (!retVal.Contains(date))
                            retVal.Add(date);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Forwards the appointment's fields with the current time as its update stamp; that stamp
        /// is part of the key the full overload uses to read the new id back.
        /// </summary>
        public uint InsertAppointment(DSAppointment app)
        {
            return InsertAppointment(app.StartDate, app.EndDate, app.Locked, app.Color, app.BorderColor, app.ExpirationDateUsed, app.ExpirationDate, DateTime.Now, app.Title, app.CreatorId, app.ParentSeriesAppointmentId, app.StartPageName);
        }

        /// <summary>
        /// Inserts an appointment and returns its id, or 0. A parent id above 0 selects the
        /// statement that also writes fatherAppointmentID; otherwise that column keeps its default.
        /// The title goes to the checksum column and a disabled expiration date is stored as NULL.
        /// </summary>
        public uint InsertAppointment(DateTime start, DateTime end, bool locked, Color c, Color borderColor, bool expDateUsed, DateTime expDate, DateTime updated, string title, uint creatorId, uint fatherId, string startPageName)
        {
            try
            {
                string cmd = "";
                if (fatherId > 0)
                    cmd = "insert into appointment (dateTimeStart, dateTimeEnd, color, borderColor, expirationDate, updated, checksum, creatorID, fatherAppointmentID, startPageName) values (@dateTimeStart, @dateTimeEnd, @color, @borderColor, @expirationDate, @updated, @checksum, @creatorID, @fatherAppointmentID, @startPageName);";
                else
                    cmd = "insert into appointment (dateTimeStart, dateTimeEnd, color, borderColor, expirationDate, updated, checksum, creatorID, startPageName) values (@dateTimeStart, @dateTimeEnd, @color, @borderColor, @expirationDate, @updated, @checksum, @creatorID, @startPageName);";
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("@dateTimeStart", start);
                parameters.Add("@dateTimeEnd", end);
                parameters.Add("@color", Color2Int(c));
                parameters.Add("@borderColor", Color2Int(borderColor));
                // An unused expiration date becomes NULL, which the readers later detect through
                // an empty text value in column 5.
                if (expDateUsed)
                    parameters.Add("@expirationDate", expDate);
                else
                    parameters.Add("@expirationDate", null);
                parameters.Add("@updated", updated);
                parameters.Add("@checksum", title);
                parameters.Add("@creatorID", creatorId);
                // Bound in both cases; the statement without the parent column simply has no
                // placeholder for it.
                parameters.Add("@fatherAppointmentID", fatherId);
                parameters.Add("@startPageName", startPageName);
                uint id = 0;
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // The new row is found by start, end and update stamp; when several rows
                    // match, the loop below keeps the last one read.
                    cmd = "select ID from appointment where dateTimeStart=@dateTimeStart and dateTimeEnd=@dateTimeEnd and updated=@updated;";
                    parameters = new Dictionary<string, object>();
                    parameters.Add("@dateTimeStart", start);
                    parameters.Add("@dateTimeEnd", end);
                    parameters.Add("@updated", updated);
                    DbDataReader reader = CreateReader(cmd, parameters);
                    try
                    {
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                id = uint.Parse(reader.GetValue(0).ToString());
                            }
                            reader.Close();
                        }
                        LastUpdated = DateTime.Now;
                    }
                    catch
                    {
                        if (reader != null)
                            reader.Close();
                    }
                }
                return id;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Moves an appointment and stamps its update time; on success its series children are
        /// rebuilt from the new start so they follow the move.
        /// </summary>
        public bool UpdateAppointment(uint id, DateTime start, DateTime end)
        {
            try
            {
                string cmd = "update appointment set dateTimeStart=@dateTimeStart, dateTimeEnd=@dateTimeEnd, updated=@updated where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@dateTimeStart", start);
                parameters.Add("@dateTimeEnd", end);
                parameters.Add("@updated", DateTime.Now);
                // Children are rebuilt only when the parent row was actually updated.
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    UpdateChildAppointments(id);
                    LastUpdated = DateTime.Now;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds a series after its parent changed: it records the weekdays on which children
        /// existed, deletes all children, then walks day by day from the day after the parent's
        /// start up to its expiration date and inserts a copy on each recorded weekday with the
        /// parent's time of day and duration. A parent on Monday 09:00 to 10:00 whose children fell
        /// on Wednesdays and Fridays gets new children every following Wednesday and Friday at
        /// 09:00 to 10:00. With no existing children nothing is created.
        /// </summary>
        void UpdateChildAppointments(uint id)
        {
            // Read after the parent's update, so the new start and end are used.
            DSAppointment app = AppointmentAt(id);
            List<DateTime> dates = ChildAppointmentDates(id);
            // The dates are taken first because this delete removes the rows they come from.
            DeleteChildAppointments(id);
            if (dates.Count > 0)
            {
                bool mon = false, tue = false, wed = false, thu = false, fri = false, sat = false, sun = false;
                // Only weekdays are kept from the old children; their specific dates are not
                // reused.
                foreach (DateTime date in dates)
                {
                    switch (date.DayOfWeek)
                    {
                        case DayOfWeek.Monday: mon = true; break;
                        case DayOfWeek.Tuesday: tue = true; break;
                        case DayOfWeek.Wednesday: wed = true; break;
                        case DayOfWeek.Thursday: thu = true; break;
                        case DayOfWeek.Friday: fri = true; break;
                        case DayOfWeek.Saturday: sat = true; break;
                        case DayOfWeek.Sunday: sun = true; break;
                    }
                }
                // Adding whole days keeps the parent's time of day on every generated child.
                DateTime start = app.StartDate.AddDays(1);
                // days holds the recorded weekdays in Monday-to-Sunday order; only membership
                // matters in the loop.
                List<DayOfWeek> days = new List<DayOfWeek>();
                // the startdate is excluded from the childappointments!
                if (mon) days.Add(DayOfWeek.Monday);
                if (tue) days.Add(DayOfWeek.Tuesday);
                if (wed) days.Add(DayOfWeek.Wednesday);
                if (thu) days.Add(DayOfWeek.Thursday);
                if (fri) days.Add(DayOfWeek.Friday);
                if (sat) days.Add(DayOfWeek.Saturday);
                if (sun) days.Add(DayOfWeek.Sunday);
                // ExpirationDate is inclusive; when no expiration is set the readers fill it with
                // the end date, so the walk stops at the parent's end.
                while (start <= app.ExpirationDate)
                {
                    // Each calendar day up to expiration is tested against the recorded weekdays.
                    if (days.Contains(start.DayOfWeek))
                    {
                        // clone the app parent-app
                        DSAppointment child = app.Clone();
                        child.StartDate = start;
                        // The duration comes from the parent, so each child spans the same length
                        // of time.
                        TimeSpan diff = app.EndDate - app.StartDate;
                        child.EndDate = child.StartDate.Add(diff);
                        child.Color = app.Color;
                        child.BorderColor = app.BorderColor;
                        // set the parent-app id, otherwise it will be an infinite appointment
                        child.ParentSeriesAppointmentId = app.ID;
                        // insert appointment into calendar
                        InsertAppointment(child);
                    }
                    start = start.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Writes the locked flag and the update stamp of one appointment; children are not
        /// touched.
        /// </summary>
        public bool UpdateAppointment(uint id, bool locked)
        {
            try
            {
                string cmd = "update appointment set locked=@locked, updated=@updated where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@locked", locked);
                parameters.Add("@updated", DateTime.Now);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Recolors the appointment and, through the OR on fatherAppointmentID, every child of it
        /// in a single statement.
        /// </summary>
        public bool UpdateAppointment(uint id, Color c, Color borderColor)
        {
            try
            {
                string cmd = "update appointment set color=@color, borderColor=@borderColor, updated=@updated where ID=@ID or fatherAppointmentID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@color", Color2Int(c));
                parameters.Add("@borderColor", Color2Int(borderColor));
                parameters.Add("@updated", DateTime.Now);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Stores the recurrence settings in their own columns (series flag, expiration, excluded
        /// days text and one flag per weekday); no children are generated here.
        /// </summary>
        public bool UpdateAppointment(uint id, bool series, bool expDateUsed, DateTime expDate, string excludedDays, bool mon, bool tue, bool wed, bool thu, bool fri, bool sat, bool sun)
        {
            try
            {
                string cmd = "update appointment set series=@series, expirationDateUsed=@expirationDateUsed, expirationDate=@expirationDate, excludedDays=@excludedDays, monday=@monday, tuesday=@tuesday, wednesday=@wednesday, thursday=@thursday, friday=@friday, saturday=@saturday, sunday=@sunday, updated=@updated where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@series", series);
                parameters.Add("@expirationDateUsed", expDateUsed);
                parameters.Add("@expirationDate", expDate);
                parameters.Add("@excludedDays", excludedDays);
                parameters.Add("@monday", mon);
                parameters.Add("@tuesday", tue);
                parameters.Add("@wednesday", wed);
                parameters.Add("@thursday", thu);
                parameters.Add("@friday", fri);
                parameters.Add("@saturday", sat);
                parameters.Add("@sunday", sun);
                parameters.Add("@updated", DateTime.Now);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves dates, expiration, parent link, title and start page; a parent id of 0 is written
        /// as NULL so the appointment no longer belongs to a series. Colors and the lock flag are
        /// not written.
        /// </summary>
        public bool UpdateAppointment(DSAppointment app)
        {
            try
            {
                string cmd = "update appointment set dateTimeStart=@dateTimeStart, dateTimeEnd=@dateTimeEnd, expirationDate=@expirationDate, updated=@updated, fatherAppointmentID=@fatherAppointmentID, checksum=@checkSum, startPageName=@startPageName where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", app.ID);
                parameters.Add("@dateTimeStart", app.StartDate);
                parameters.Add("@dateTimeEnd", app.EndDate);
                parameters.Add("@expirationDate", app.ExpirationDate);
                parameters.Add("@updated", DateTime.Now);
                if (app.ParentSeriesAppointmentId > 0)
                    parameters.Add("@fatherAppointmentID", app.ParentSeriesAppointmentId);
                else
                    parameters.Add("@fatherAppointmentID", null);
                parameters.Add("@checksum", app.Title);
                parameters.Add("@startPageName", app.StartPageName);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Changes only the start page name and the update stamp.
        /// </summary>
        public bool UpdateAppointment(uint id, string startPageName)
        {
            try
            {
                string cmd = "update appointment set startPageName=@startPageName, updated=@updated where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ID", id);
                parameters.Add("@startPageName", startPageName);
                parameters.Add("@updated", DateTime.Now);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies every display and field playlist assignment, with its random flag, from one
        /// appointment to another. All rows are buffered first and inserted only after the reader
        /// is closed, since each insert is a separate command.
        /// </summary>
        public bool CopyAppointment(uint oldId, uint newId)
        {
            string cmd = "select * from app_field_playlist where appointmentID=@oldId;";
            DbDataReader reader = null;
            List<object[]> playlists = new List<object[]>();
            try
            {
                reader = CreateReader(cmd, "@oldId", oldId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint slaveId = uint.Parse(reader.GetValue(1).ToString());
                        uint playlistId = uint.Parse(reader.GetValue(2).ToString());
                        string mediafieldName = reader.GetString(4);
                        bool isRandom = reader.GetBoolean(5);
                        // Each row is packed as display id, field name, playlist id and flag, and
                        // unpacked by the same positions below.
                        playlists.Add(new object[] { slaveId, mediafieldName, playlistId, isRandom });
                    }
                    reader.Close();
                }
                // The inserts run only after Close, so no command runs while the reader is still
                // open.
                foreach (object[] playlist in playlists)
                {
                    uint slaveId = (uint)playlist[0];
                    string mediafieldName = (string)playlist[1];
                    uint playlistId = (uint)playlist[2];
                    bool isRandom = (bool)playlist[3];
                    AssignPlaylistToMediafield(newId, slaveId, mediafieldName, playlistId, isRandom);
                }
                return true;
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes only the row with this id and stamps LastUpdated on success.
        /// </summary>
        public bool DeleteAppointment(uint id)
        {
            try
            {
                string cmd = "delete from appointment where ID=@ID;";
                bool success = ExecuteCommand(cmd, "@ID", id) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes all children of a series parent; false when there were none, since no row was
        /// affected, and UpdateChildAppointments ignores the result.
        /// </summary>
        private bool DeleteChildAppointments(uint fatherId)
        {
            try
            {
                string cmd = "delete from appointment where fatherAppointmentID=@fatherAppointmentID;";
                return ExecuteCommand(cmd, "@fatherAppointmentID", fatherId) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts all appointments; a failed query also yields 0.
        /// </summary>
        public int CountAppointments()
        {
            int retVal = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select count(*) from appointment;";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                        retVal = reader.GetInt32(0);
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Counts appointments by creator, the column the inserts fill from creatorId.
        /// </summary>
        public int CountAppointments(uint operatorId)
        {
            int retVal = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select count(*) from appointment where creatorID=@operatorID;";
                reader = CreateReader(cmd, "@operatorID", operatorId);
                if (reader != null)
                {
                    if (reader.Read())
                        retVal = reader.GetInt32(0);
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        public bool IsLocked(uint appointmentId, uint currentUserId)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Plain in-memory value that is not stored in the database; it starts at -1 and the setter
        /// writes only when the value changes.
        /// </summary>
        public int TimeToNextAppointment
        {
            get { return timeToNextAppointment; }
            set
            {
                if (value != timeToNextAppointment)
                {
                    timeToNextAppointment = value;
                }
            }
        }

        int timeToNextAppointment = -1;

        #region Mediafields

        /// <summary>
        /// Builds a field from its name (column 1), text flag (column 2) and display id (column 7);
        /// the id comes from the argument.
        /// </summary>
        public DSMediafield MediafieldAt(uint fieldID)
        {
            DSMediafield retVal = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from mediafield where ID=@ID;";
                reader = CreateReader(cmd, "@ID", fieldID);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        retVal = new DSMediafield(fieldID,
                            reader.GetString(1),
                            reader.GetBoolean(2),
                            uint.Parse(reader.GetValue(7).ToString())
                            );
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Finds a field by name on one display; the id column is unboxed straight to uint, so the
        /// provider must return it as an unsigned 32-bit value or the read throws and null is
        /// returned.
        /// </summary>
        public DSMediafield MediaFieldByNameAndSlaveID(string fieldName, uint slaveID)
        {
            DSMediafield retVal = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from mediafield where slaveID = @slaveID and fieldName=@fieldName;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveID", slaveID);
                parameters.Add("@fieldName", fieldName);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint id = (uint)reader.GetValue(0);
                        string name = reader.GetValue(1).ToString();
                        bool isText = reader.GetBoolean(2);
                        retVal = new DSMediafield(id, name, isText, slaveID);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Lists every field of one display, with the same direct uint unboxing of the id column.
        /// </summary>
        public List<DSMediafield> MediaFieldsBySlaveId(uint slaveID)
        {
            List<DSMediafield> retVal = new List<DSMediafield>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from mediafield where slaveID = @slaveID;";
                reader = CreateReader(cmd, "@slaveID", slaveID);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint mediaFieldId = (uint)reader.GetValue(0);
                        string name = reader.GetValue(1).ToString();
                        bool isText = reader.GetBoolean(2);
                        DSMediafield entry = new DSMediafield(mediaFieldId, name, isText, slaveID);
                        retVal.Add(entry);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Creates a field with position and size all 0 and returns its id, read back by name and
        /// display; 0 when the insert or the read-back fails.
        /// </summary>
        public uint InsertMediafield(string fieldName, bool isText, uint slaveID)
        {
            try
            {
                // Position and size are literal zeros; no method in this class changes them
                // afterwards.
                string cmd = "insert into mediafield (fieldname, isText, positionX, positionY, width, height, slaveID) values (@fieldname, @isText, 0, 0, 0, 0, @slaveId);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@fieldname", fieldName);
                parameters.Add("@isText", isText);
                parameters.Add("@slaveId", slaveID);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    DSMediafield media = MediaFieldByNameAndSlaveID(fieldName, slaveID);
                    if (media != null)
                    {
                        LastUpdated = DateTime.Now;
                        return media.ID;
                    }
                    else
                        return 0;
                }
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Removes every field of one display; false when the display had none.
        /// </summary>
        public bool DeleteMediaFieldsBySlaveId(uint slaveID)
        {
            try
            {
                string cmd = "delete from mediafield where slaveID=@slaveID;";
                bool success = ExecuteCommand(cmd, "@slaveID", slaveID) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        #endregion

        #region Displays

        /// <summary>
        /// Loads every display group: 0 id, 1 name, 2 parent id (NULL for top level, mapped to 0),
        /// 3 and 4 resolution width and height, and 5 the optional project name. The resolution
        /// values are unboxed as short, so those columns must come back as 16-bit integers.
        /// </summary>
        public List<DSSlaveGroup> SlaveGroups
        {
            get
            {
                List<DSSlaveGroup> retVal = new List<DSSlaveGroup>();
                DbDataReader reader = null;
                try
                {
                    // MySQL sorts NULL before other values in ascending order, so top-level groups
                    // come first.
                    string cmd = "select * from slavegroup order by fatherSlaveGroupId;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            uint parent = 0;
                            string projectName = "";
                            if (!reader.IsDBNull(5))
                                projectName = reader.GetString(5);
                            // Comparing the value's type with DBNull has the same effect as
                            // IsDBNull on this column.
                            if (reader.GetValue(2).GetType() != typeof(DBNull))
                                parent = uint.Parse(reader.GetValue(2).ToString());
                            retVal.Add(new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                parent,
                                (short)reader.GetValue(3),
                                (short)reader.GetValue(4),
                                projectName));
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns one display group by id, or null; ProjectByDisplayGroup relies on it.
        /// </summary>
        public DSSlaveGroup DisplayGroupAt(uint groupId)
        {
            DSSlaveGroup g = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from slavegroup where ID = @ID;";
                reader = CreateReader(cmd, "@ID", groupId);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint fatherGroupId = 0;
                        string projectName = "";
                        if (!reader.IsDBNull(5))
                            projectName = reader.GetString(5);
                        if (reader.GetValue(2).GetType() != typeof(DBNull))
                            fatherGroupId = uint.Parse(reader.GetValue(2).ToString());
                        g = new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            fatherGroupId,
                            (short)reader.GetValue(3),
                            (short)reader.GetValue(4),
                            projectName);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return g;
        }

        /// <summary>
        /// Same lookup as DisplayGroupAt, with the id bound through the parameter dictionary.
        /// </summary>
        internal DSSlaveGroup SlaveGroupAt(uint slaveGroupId)
        {
            DSSlaveGroup g = null;
            DbDataReader reader = null;

            try
            {

                string cmd = "";
                cmd = "select * from slavegroup where ID=@slaveGroupId;";


                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveGroupId", slaveGroupId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint fatherGroupId = 0;
                        string projectName = "";
                        if (!reader.IsDBNull(5))
                            projectName = reader.GetString(5);
                        if (reader.GetValue(2).GetType() != typeof(DBNull))
                            fatherGroupId = uint.Parse(reader.GetValue(2).ToString());
                        g = new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            fatherGroupId,
                            (short)reader.GetValue(3),
                            (short)reader.GetValue(4),
                            projectName);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return g;
        }

        /// <summary>
        /// Finds a group by name within one parent, using the IS NULL form for the top level;
        /// InsertSlaveGroup reads a new group's id back through it.
        /// </summary>
        public DSSlaveGroup SlaveGroupAt(uint fatherGroupId, string groupName)
        {
            DSSlaveGroup g = null;
            DbDataReader reader = null;

            try
            {

                string cmd = "";
                if (fatherGroupId != 0)
                    cmd = "select * from slavegroup where fatherSlaveGroupId=@fatherSlaveGroupId and groupname=@groupname;";
                else
                    cmd = "select * from slavegroup where fatherSlaveGroupId is null and groupname=@groupname;";


                Dictionary<string, object> parameters = new Dictionary<string, object>();
                if (fatherGroupId != 0)
                    parameters.Add("@fatherSlaveGroupId", fatherGroupId);
                parameters.Add("@groupname", groupName);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        uint parent = 0;
                        string projectName = "";
                        if (!reader.IsDBNull(5))
                            projectName = reader.GetString(5);
                        if (reader.GetValue(2).GetType() != typeof(DBNull))
                            parent = uint.Parse(reader.GetValue(2).ToString());
                        g = new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            parent,
                            (short)reader.GetValue(3),
                            (short)reader.GetValue(4),
                            projectName);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return g;
        }

        /// <summary>
        /// Direct children of a group; the parent id is compared with =, so 0 matches rows storing
        /// 0 rather than the NULL held by top-level groups, which TopSlaveGroups returns.
        /// </summary>
        public List<DSSlaveGroup> SubSlaveGroupsAt(uint fatherGroupId)
        {
            List<DSSlaveGroup> groups = new List<DSSlaveGroup>();
            DbDataReader reader = null;
            try
            {
                string cmd = "";
                cmd = "select * from slavegroup where fatherSlaveGroupId=@fatherSlaveGroupId;";
                reader = CreateReader(cmd, "@fatherSlaveGroupId", fatherGroupId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        string projectName = "";
                        if (!reader.IsDBNull(5))
                            projectName = reader.GetString(5);
                        groups.Add(new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            fatherGroupId,
                            (short)reader.GetValue(3),
                            (short)reader.GetValue(4),
                            projectName));
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return groups;
        }

        /// <summary>
        /// Top-level groups sorted by name, each given 0 as its parent.
        /// </summary>
        public List<DSSlaveGroup> TopSlaveGroups
        {
            get
            {
                List<DSSlaveGroup> groups = new List<DSSlaveGroup>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from slavegroup where fatherSlaveGroupId is null order by groupname;";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            string projectName = "";
                            if (!reader.IsDBNull(5))
                                projectName = reader.GetString(5);
                            groups.Add(new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                                reader.GetString(1),
                                0,
                                (short)reader.GetValue(3),
                                (short)reader.GetValue(4),
                                projectName));
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }

                return groups;
            }
        }

        /// <summary>
        /// One tree per top-level group: group nodes use image 2, and under each group the
        /// subgroups come first and its displays after them.
        /// </summary>
        public List<TreeNode> SlaveGroupsAsTreeNodes
        {
            get
            {
                List<TreeNode> retVal = new List<TreeNode>();
                // Each top-level group starts a recursive descent that runs one group query and
                // one display query per group below it.
                foreach (DSSlaveGroup go in TopSlaveGroups)
                {
                    TreeNode node = new TreeNode(go.Groupname);
                    node.Tag = go.ID;
                    node.ImageIndex = node.SelectedImageIndex = 2;
                    node.Nodes.AddRange(SubSlaveGroupsAsTree(go.ID).ToArray());
                    retVal.Add(node);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Recursively builds the nodes below one group: child groups sorted by name, each with its
        /// own subtree, followed by the group's displays from SubSlaves. Children are collected and
        /// the reader closed before recursing, so each level's query finishes before the next one
        /// starts.
        /// </summary>
        public List<TreeNode> SubSlaveGroupsAsTree(uint fatherGroupId)
        {
            List<TreeNode> retVal = new List<TreeNode>();
            DbDataReader reader = null;
            try
            {
                List<DSSlaveGroup> groups = new List<DSSlaveGroup>();
                string cmd = "select * from slavegroup where fatherSlaveGroupId=@fatherSlaveGroup order by groupname;";
                reader = CreateReader(cmd, "@fatherSlaveGroup", fatherGroupId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        string projectName = "";
                        if (!reader.IsDBNull(5))
                            projectName = reader.GetString(5);
                        DSSlaveGroup group = new DSSlaveGroup(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            fatherGroupId,
                            (short)reader.GetValue(3),
                            (short)reader.GetValue(4),
                            projectName);
                        groups.Add(group);
                    }
                    reader.Close();
                }
                foreach (DSSlaveGroup go in groups)
                {
                    TreeNode node = new TreeNode(go.Groupname);
                    node.Tag = go.ID;
                    node.ImageIndex = node.SelectedImageIndex = 2;
                    node.Nodes.AddRange(SubSlaveGroupsAsTree(go.ID).ToArray());
                    retVal.Add(node);
                }
                // Displays are appended after the subgroups, so in the tree they follow all group
                // nodes of the same level.
                retVal.AddRange(SubSlaves(fatherGroupId));
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Display nodes for one group, sorted by name; column 2 selects image 4 when set and 5
        /// otherwise.
        /// </summary>
        public List<TreeNode> SubSlaves(uint groupId)
        {
            List<TreeNode> retVal = new List<TreeNode>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from slave where slaveGroupID=@slaveGroupID order by slavename;";
                reader = CreateReader(cmd, "@slaveGroupID", groupId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        TreeNode node = new TreeNode(reader.GetString(1));
                        // Tag is the display id as uint, parsed from the id column's text.
                        node.Tag = uint.Parse(reader.GetValue(0).ToString());
                        if (reader.GetBoolean(2))
                            node.ImageIndex = node.SelectedImageIndex = 4;
                        else
                            node.ImageIndex = node.SelectedImageIndex = 5;
                        retVal.Add(node);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Creates a group with resolution 800 by 600, an empty project name and a NULL parent for
        /// the top level, then returns its id read back by parent and name. If that read-back finds
        /// nothing, .ID on null throws and the catch returns 0.
        /// </summary>
        public uint InsertSlaveGroup(string groupName, uint fatherGroupId)
        {
            try
            {
                string cmd = "";
                if (fatherGroupId != 0)
                    cmd = "insert into slavegroup (groupname, fatherSlaveGroupId, resolutionWidth, resolutionHeight, projectName) values (@groupname, @fatherSlaveGroupId, 800, 600, '');";
                else
                    cmd = "insert into slavegroup (groupname, fatherSlaveGroupId, resolutionWidth, resolutionHeight, projectName) values (@groupname, null, 800, 600, '');";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@groupname", groupName);
                if (fatherGroupId != 0)
                    parameters.Add("@fatherSlaveGroupId", fatherGroupId);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    return SlaveGroupAt(fatherGroupId, groupName).ID;
                }
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Rejects a name already used by any group anywhere in the hierarchy, not only by
        /// siblings.
        /// </summary>
        public bool UpdateSlaveGroupName(uint groupId, string newName)
        {
            try
            {
                foreach (DSSlaveGroup group in SlaveGroups)
                {
                    if (group.Groupname == newName)
                        return false;
                }

                string cmd = "update slavegroup set groupname=@groupname where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@groupname", newName);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves a group under another parent; 0 writes NULL and so makes it a top-level group for
        /// the IS NULL queries.
        /// </summary>
        public bool UpdateSlaveGroup(uint groupId, uint newFatherGroupId)
        {
            try
            {
                string cmd = "";
                if (newFatherGroupId != 0)
                    cmd = "update slavegroup set fatherSlaveGroupId=@fatherSlaveGroupId where ID=@ID;";
                else
                    cmd = "update slavegroup set fatherSlaveGroupID=null where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                if (newFatherGroupId != 0)
                    parameters.Add("@fatherSlaveGroupId", newFatherGroupId);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Renames by old name within a parent, with the IS NULL form for the top level; all
        /// matching groups are renamed.
        /// </summary>
        public bool UpdateSlaveGroup(string newName, string oldName, uint fatherGroupId)
        {
            try
            {
                string cmd = "";
                if (fatherGroupId != 0)
                    cmd = "update slavegroup set groupname=@newgroupname where fatherSlaveGroupId=@fatherSlaveGroupId and groupname=@groupname;";
                else
                    cmd = "update slavegroup set groupname=@newgroupname where fatherSlaveGroupId is null and groupname=@groupname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newgroupname", newName);
                if (fatherGroupId != 0)
                    parameters.Add("@fatherSlaveGroupId", fatherGroupId);
                parameters.Add("@groupname", oldName);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Stores a new resolution width and height for one group.
        /// </summary>
        public bool UpdateSlaveGroup(uint groupId, Size newResolution)
        {
            try
            {
                string cmd = "update slavegroup set resolutionWidth=@resolutionWidth, resolutionHeight=@resolutionHeight where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@resolutionWidth", newResolution.Width);
                parameters.Add("@resolutionHeight", newResolution.Height);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Stores a new project name for one group.
        /// </summary>
        public bool UpdateSlaveGroupProject(uint groupId, string newProjectName)
        {
            try
            {
                string cmd = "update slavegroup set projectName=@projectName where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@projectName", newProjectName);
                parameters.Add("@ID", groupId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes one group row by id; its subgroups and displays are not deleted by this
        /// statement.
        /// </summary>
        public bool DeleteSlaveGroup(uint id)
        {
            try
            {
                string cmd = "delete from slavegroup where ID=@ID;";
                return ExecuteCommand(cmd, "@ID", id) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes by name within a parent, binding the parent only when the query uses it.
        /// </summary>
        public bool DeleteSlaveGroup(uint fatherGroupId, string groupName)
        {
            try
            {
                string cmd = "";
                if (fatherGroupId != 0)
                    cmd = "delete from slavegroup where fatherSlaveGroupId=@fatherSlaveGroupId and groupname=@groupname;";
                else
                    cmd = "delete from slavegroup where fatherSlaveGroupId is null and groupname=@groupname;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                if (fatherGroupId != 0)
                    parameters.Add("@fatherSlaveGroupId", fatherGroupId);
                parameters.Add("@groupname", groupName);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Lists the displays of a group in name order. Columns: 0 id, 1 name, 2 connected flag, 4
        /// group id, 5 passed to the constructor as text, 6 last activity, then the optional IP,
        /// MAC and computer name at 7 to 9; column 3 is not read.
        /// </summary>
        public List<DSDisplay> DisplaysAt(uint groupId)
        {
            List<DSDisplay> displays = new List<DSDisplay>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from slave where slaveGroupID = @groupID order by slavename;";
                reader = CreateReader(cmd, "@groupID", groupId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        string ipAddress = "";	// IP Address may be missing in database
                        if (!reader.IsDBNull(7))
                            ipAddress = reader.GetString(7);
                        string macAddress = "";	// MAC Address may be missing in database
                        if (!reader.IsDBNull(8))
                            macAddress = reader.GetString(8);
                        string computerName = "";	// Computername may be missing in database
                        if (!reader.IsDBNull(9))
                            computerName = reader.GetString(9);

                        DSDisplay d = new DSDisplay(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            reader.GetBoolean(2),
                            reader.GetString(5),
                            uint.Parse(reader.GetValue(4).ToString()),
                            reader.GetDateTime(6),
                            ipAddress,
                            macAddress,
                            computerName);
                        displays.Add(d);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return displays;
        }

        /// <summary>
        /// Returns one display by id, or null when none exists or the read fails.
        /// </summary>
        public DSDisplay DisplayAt(uint slaveId)
        {
            DSDisplay d = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from slave where ID = @ID;";
                reader = CreateReader(cmd, "@ID", slaveId);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        string ipAddress = "";	// IP Address may be missing in database
                        if (!reader.IsDBNull(7))
                            ipAddress = reader.GetString(7);
                        string macAddress = "";	// MAC-Address may be missing in database
                        if (!reader.IsDBNull(8))
                            macAddress = reader.GetString(8);
                        string computerName = "";	// computername may be missing in database
                        if (!reader.IsDBNull(9))
                            computerName = reader.GetString(9);

                        d = new DSDisplay(uint.Parse(reader.GetValue(0).ToString()),
                            reader.GetString(1),
                            reader.GetBoolean(2),
                            reader.GetString(5),
                            uint.Parse(reader.GetValue(4).ToString()),
                            reader.GetDateTime(6),
                            ipAddress,
                            macAddress,
                            computerName);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return d;
        }

        /// <summary>
        /// Finds a display by name within one group; InsertDisplay reads a new display's id back
        /// through it.
        /// </summary>
        public DSDisplay DisplayAt(uint groupId, string slaveName)
        {
            DSDisplay d = null;
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from slave where slaveGroupID=@slaveGroupId and slavename=@slavename;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveGroupId", groupId);
                parameters.Add("@slavename", slaveName);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        string ipAddress = "";	// IP Address may be missing in database
                        if (!reader.IsDBNull(7))
                            ipAddress = reader.GetString(7);
                        string macAddress = "";	// MAC-Address may be missing in database
                        if (!reader.IsDBNull(8))
                            macAddress = reader.GetString(8);
                        string computerName = "";	// computername may be missing in database
                        if (!reader.IsDBNull(9))
                            computerName = reader.GetString(9);

                        d = new DSDisplay(uint.Parse(reader.GetValue(0).ToString()),
                        reader.GetString(1),
                        reader.GetBoolean(2),
                        reader.GetString(5),
                        uint.Parse(reader.GetValue(4).ToString()),
                        reader.GetDateTime(6),
                        ipAddress,
                        macAddress,
                        computerName);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return d;
        }

        /// <summary>
        /// Collects the distinct displays that have any field assignment for the appointment, then
        /// loads each one after the reader is closed; an id with no display row adds null to the
        /// list.
        /// </summary>
        public List<DSDisplay> DisplaysByAppointmentID(uint appointmentID)
        {
            List<DSDisplay> retVal = new List<DSDisplay>();
            // DISTINCT gives each display once even when several of its fields belong to the
            // appointment.
            string cmd = "select distinct slaveID from app_field_playlist where appointmentID=@appointmentID;";
            DbDataReader reader = null;
            try
            {
                List<uint> displayIDs = new List<uint>();
                reader = CreateReader(cmd, "@appointmentID", appointmentID);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        displayIDs.Add(uint.Parse(reader.GetValue(0).ToString()));
                    }
                    reader.Close();
                }
                foreach (uint displayID in displayIDs)
                {
                    retVal.Add(DisplayAt(displayID));
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// New displays start disconnected with an all-zero IP and MAC and last activity set to the
        /// server's NOW(); the id is read back by group and name.
        /// </summary>
        public uint InsertDisplay(string slaveName, uint slaveGroupId)
        {
            try
            {
                string cmd = "insert into slave (slavename, ipAddress, connected, slaveGroupID, lastActivity, macAddress) values (@slavename, '0.0.0.0', @connected, @slaveGroupId, NOW(), '00:00:00:00:00:00');";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slavename", slaveName);
                parameters.Add("@connected", false);
                parameters.Add("@slaveGroupId", slaveGroupId);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // DisplayAt returns null when the new row cannot be found; the exception that
                    // follows makes the catch return 0.
                    return DisplayAt(slaveGroupId, slaveName).ID;
                }
                return 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Renames a display by id.
        /// </summary>
        public bool UpdateDisplay(uint slaveId, string newName)
        {
            try
            {
                string cmd = "update slave set slavename=@newslavename where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newslavename", newName);
                parameters.Add("@ID", slaveId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Marks a display disconnected and clears its screenshot path in one update.
        /// </summary>
        public bool DisconnectDisplay(uint slaveId)
        {
            try
            {
                string cmd = "update slave set connected=@connected, screenshotPath='' where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@connected", false);
                parameters.Add("@ID", slaveId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Records a display's current IP, MAC and computer name and marks it connected;
        /// lastActivity uses the server's NOW(), the same clock UpdateConnectionState later
        /// compares with.
        /// </summary>
        public bool UpdateDisplayConnectionState(uint slaveId, string ipAddress, string macAddress, string computerName)
        {
            try
            {
                string cmd = "update slave set ipAddress=@ipAddress, connected=@connected, macAddress=@macAddress, computerName=@computerName, lastActivity=NOW() where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@ipAddress", ipAddress);
                parameters.Add("@connected", true);
                parameters.Add("@ID", slaveId);
                parameters.Add("@macAddress", macAddress);
                parameters.Add("@computerName", computerName);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves a display to another group; the group id is bound as a number.
        /// </summary>
        public bool UpdateDisplay(uint slaveId, uint newFatherGroupId)
        {
            try
            {
                string cmd = "update slave set slaveGroupId=@slaveGroupId where ID=@ID;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveGroupId", newFatherGroupId);
                parameters.Add("@ID", slaveId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Renames displays by old name within one group.
        /// </summary>
        public bool UpdateDisplay(string newName, string oldName, uint fatherGroupId)
        {
            try
            {
                string cmd = "update slave set slavename=@newslavename where slaveGroupID=@slaveGroupId and slavename=@slavename;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@newslavename", newName);
                parameters.Add("@slaveGroupId", fatherGroupId);
                parameters.Add("@slavename", oldName);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes one display by id; the remote control table's foreign key cascades this delete
        /// to that display's commands.
        /// </summary>
        public bool DeleteDisplay(uint id)
        {
            try
            {
                string cmd = "delete from slave where ID=@ID;";
                return ExecuteCommand(cmd, "@ID", id) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes displays by name within one group.
        /// </summary>
        public bool DeleteDisplay(uint fatherGroupId, string slaveName)
        {
            try
            {
                string cmd = "delete from slave where slaveGroupID=@fatherGroupId and slavename=@slaveame;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@fatherGroupId", fatherGroupId);
                parameters.Add("@slaveame", slaveName);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        #endregion

        #region Settings

        /// <summary>
        /// All settings live in one row whose ID is 'Base settings'. The getter returns null when
        /// that row is missing or the read fails; the setter writes the whole object back to the
        /// same row.
        /// </summary>
        public DSSettings Settings
        {
            get
            {
                DSSettings s = null;
                DbDataReader reader = null;
                try
                {
                    // Every settings query in this class targets this single row.
                    string cmd = "select * from settings where ID='Base settings';";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                        {
                            // Column 0 is the row's ID text, passed to the settings constructor; 3
                            // is the shared folder path.
                            s = new DSSettings(reader.GetValue(0).ToString());
                            s.PathSharedFolder = reader.GetValue(3).ToString();
                            // Any text other than 0 counts as true for the restart flag.
                            s.RestartViewers = reader.GetValue(2).ToString() != "0";
                            try
                            {
                                // The setter stores enums by name and they are parsed back here;
                                // an unknown or empty name falls back to SharedFolder instead of
                                // failing the whole read.
                                s.TransferMode = (TransferMode)Enum.Parse(typeof(TransferMode), reader.GetValue(1).ToString());
                            }
                            catch
                            {
                                s.TransferMode = TransferMode.SharedFolder;
                            }
                            // FTP columns: 4 address, 5 port, 6 protocol, 7 logon type, 8 user, 9
                            // password, 10 account, 11 proxy flag, 13 transfer mode and 14 the
                            // connection limit; column 12 is not read.
                            s.FTPSettings = new FTPSettings();
                            s.FTPSettings.Account = reader.GetValue(10).ToString();
                            s.FTPSettings.Address = reader.GetValue(4).ToString();
                            // The (int) cast unboxes, so this column and the port must come back
                            // as 32-bit integers or the whole read throws.
                            s.FTPSettings.LimitParallelConnections = (int)reader.GetValue(14);
                            try
                            {
                                // Logon type, protocol and FTP transfer mode each fall back to a
                                // default on an unknown name, so one bad value does not void the
                                // settings object.
                                s.FTPSettings.LogonType = (LogonType)Enum.Parse(typeof(LogonType), reader.GetValue(7).ToString());
                            }
                            catch
                            {
                                s.FTPSettings.LogonType = LogonType.Anonymous;
                            }
                            s.FTPSettings.Password = reader.GetValue(9).ToString();
                            s.FTPSettings.Port = (int)reader.GetValue(5);
                            try
                            {
                                s.FTPSettings.ServerProtocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), reader.GetValue(6).ToString());
                            }
                            catch
                            {
                                s.FTPSettings.ServerProtocolType = ProtocolType.FTP;
                            }
                            try
                            {
                                s.FTPSettings.TransferMode = (FTPTransferMode)Enum.Parse(typeof(FTPTransferMode), reader.GetValue(13).ToString());
                            }
                            catch
                            {
                                s.FTPSettings.TransferMode = FTPTransferMode.Default;
                            }
                            s.FTPSettings.UseProxy = reader.GetBoolean(11);
                            s.FTPSettings.User = reader.GetValue(8).ToString();
                            // Columns 15 and 16 hold the version and the last update stamp.
                            s.Version = reader.GetInt32(15);
                            s.LastUpdated = reader.GetDateTime(16);
                            // The default page and fade durations at 17 and 18 are unboxed as
                            // uint, so those columns must come back as unsigned 32-bit values.
                            s.DefaultPageDuration = (uint)reader.GetValue(17);
                            s.DefaultFadeDuration = (uint)reader.GetValue(18);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return s;
            }
            // Writes every field of the given settings back to the 'Base settings' row and stamps
            // updated with the current time; no row is inserted if that row is missing.
            set
            {
                try
                {
                    string cmd = "update settings set transferMode=@transferMode, restartViewers=@restartViewers, sharedFolderLocation=@sharedFolderLocation, ftpAddress=@ftpAddress, ftpPort=@ftpPort, ftpProtocolType=@ftpProtocolType, ftpLogonType=@ftpLogonType, ftpUser=@ftpUser, ftpPassword=@ftpPassword, ftpAccount=@ftpAccount, ftpUseProxy=@ftpUseProxy, ftpTransferMode=@ftpTransferMode, ftpLimitParallelConnections=@ftpLimitParallelConnections, version=@version, updated=@updated, defaultPageDuration=@pageDuration, defaultFadeDuration=@fadeDuration where ID='Base settings';";
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // Enums are written as their names, matching the Enum.Parse calls in the
                    // getter.
                    parameters.Add("@transferMode", value.TransferMode.ToString());
                    parameters.Add("@restartViewers", value.RestartViewers);
                    parameters.Add("@sharedFolderLocation", value.PathSharedFolder);
                    parameters.Add("@ftpAddress", value.FTPSettings.Address);
                    parameters.Add("@ftpPort", value.FTPSettings.Port);
                    parameters.Add("@ftpProtocolType", value.FTPSettings.ServerProtocolType.ToString());
                    parameters.Add("@ftpLogonType", value.FTPSettings.LogonType.ToString());
                    parameters.Add("@ftpUser", value.FTPSettings.User);
                    parameters.Add("@ftpPassword", value.FTPSettings.Password);
                    parameters.Add("@ftpAccount", value.FTPSettings.Account);
                    parameters.Add("@ftpUseProxy", value.FTPSettings.UseProxy);
                    parameters.Add("@ftpTransferMode", value.FTPSettings.TransferMode.ToString());
                    parameters.Add("@ftpLimitParallelConnections", value.FTPSettings.LimitParallelConnections);
                    parameters.Add("@version", value.Version);
                    parameters.Add("@updated", DateTime.Now);
                    parameters.Add("@pageDuration", value.DefaultPageDuration);
                    parameters.Add("@fadeDuration", value.DefaultFadeDuration);
                    ExecuteCommand(cmd, parameters);
                }
                catch (Exception e)
                {
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Change stamp kept in the settings row. Reading falls back to one year before now when no
        /// row can be read; writing replaces the stamp, which many content-changing methods above
        /// do after a successful change.
        /// </summary>
        public DateTime LastUpdated
        {
            get
            {
                DateTime retVal = DateTime.Now.AddYears(-1);
                string cmd = "select updated from settings where ID='Base settings';";
                DbDataReader reader = null;
                try
                {
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = reader.GetDateTime(0);
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
            set
            {
                string cmd = "update settings set updated=@lastUpdated where ID='Base settings';";
                try
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("@lastUpdated", value);
                    ExecuteCommand(cmd, parameters);
                }
                catch (Exception e)
                {
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the version column of the settings row, or 0 when it cannot be read.
        /// </summary>
        public int Version
        {
            get
            {
                int retVal = 0;
                string cmd = "select version from settings where ID='Base settings';";
                DbDataReader reader = null;
                try
                {
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = reader.GetInt32(0);
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns 10000 when the row cannot be read; the value is parsed through text so any
        /// integer column type works.
        /// </summary>
        public uint DefaultPageDuration
        {
            get
            {
                uint retVal = 10000;
                string cmd = "select defaultPageDuration from settings where ID='Base settings';";
                DbDataReader reader = null;
                try
                {
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = uint.Parse(reader.GetValue(0).ToString());
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
            set
            {
                string cmd = "update settings set defaultPageDuration=@pageDuration where ID='Base settings';";
                try
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("@pageDuration", value);
                    ExecuteCommand(cmd, parameters);
                }
                catch (Exception e)
                {
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Same pattern as DefaultPageDuration, also defaulting to 10000.
        /// </summary>
        public uint DefaultFadeDuration
        {
            get
            {
                uint retVal = 10000;
                string cmd = "select defaultFadeDuration from settings where ID='Base settings';";
                DbDataReader reader = null;
                try
                {
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = uint.Parse(reader.GetValue(0).ToString());
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
            set
            {
                string cmd = "update settings set defaultFadeDuration=@fadeDuration where ID='Base settings';";
                try
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("@fadeDuration", value);
                    ExecuteCommand(cmd, parameters);
                }
                catch (Exception e)
                {
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
            }
        }

        #endregion

        #region Transfers

        /// <summary>
        /// Lists transfer rows: 0 id, 1 type read as a 16-bit value, 2 file name, 3 active flag and
        /// 11 display id; the other columns are not read.
        /// </summary>
        public List<DSTransfer> Transfers
        {
            get
            {
                List<DSTransfer> transfers = new List<DSTransfer>();
                DbDataReader reader = null;
                try
                {
                    string cmd = "select * from transfer";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            DSTransfer t = new DSTransfer(uint.Parse(reader.GetValue(0).ToString()));
                            t.Type = reader.GetInt16(1);
                            t.Filename = reader.GetString(2);
                            t.Transferring = reader.GetBoolean(3);
                            t.SlaveId = uint.Parse(reader.GetValue(11).ToString());
                            transfers.Add(t);
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return transfers;
            }
        }

        /// <summary>
        /// Clears all transfer rows; an already empty table reports false because no row was
        /// deleted.
        /// </summary>
        public bool ResetTransferTable() 
        { 
            try
            {
                string cmd = "delete from transfer";
                return ExecuteCommand(cmd) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts active transfers with type 0; CountDownloads counts type 1. BeginTransfer writes
        /// the mode's integer value into this Typ column.
        /// </summary>
        public int CountUploads
        {
            get
            {
                int retVal = 0;
                DbDataReader reader = null;
                try
                {
                    string cmd = "select count(*) from transfer where Transfering=true and Typ=0";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = reader.GetInt32(0);
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        public int CountDownloads
        {
            get
            {
                int retVal = 0;
                DbDataReader reader = null;
                try
                {
                    string cmd = "select count(*) from transfer where Transfering=true and Typ=1";
                    reader = CreateReader(cmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                            retVal = reader.GetInt32(0);
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    if (reader != null)
                        reader.Close();
                    Reconnect();
                    Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Records an active transfer for a display with the server time as last activity and
        /// returns its id, looked up by file name; EndTransfer later deletes the row by that id.
        /// </summary>
        internal uint BeginTransfer(DSMode dSMode, string filename, uint slaveId)
        {
            uint id = 0;
            try
            {
                string cmd = "insert into transfer (Typ, Name, Transfering, LastActivity, slaveID) values (@dsMode, @filename, true, NOW(), @slaveId);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@dsMode", (int)dSMode);
                parameters.Add("@filename", filename);
                parameters.Add("@slaveId", slaveId);
                if (ExecuteCommand(cmd, parameters) > 0)
                {
                    // When the same file name is already in the table, the lookup returns the
                    // first matching row, which need not be the one just inserted.
                    id = TransferAt(filename);
                }
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return id;
        }

        /// <summary>
        /// Returns the id of the first transfer with this file name, or 0.
        /// </summary>
        uint TransferAt(string filename)
        {
            uint id = 0;
            DbDataReader reader = null;
            try
            {
                string cmd = "select ID from transfer where Name=@filename;";
                reader = CreateReader(cmd, "@filename", filename);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        id = uint.Parse(reader.GetValue(0).ToString());
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return id;
        }

        /// <summary>
        /// Deletes one transfer by id; errors are logged and not reported to the caller.
        /// </summary>
        internal void EndTransfer(uint id)
        {
            try
            {
                string cmd = "delete from transfer where ID=@id;";
                ExecuteCommand(cmd, "@id", id);
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Returns the file name of the first transfer of a display, or an empty string.
        /// </summary>
        string TransferAt(uint slaveId)
        {
            string filename = "";
            DbDataReader reader = null;
            try
            {
                string cmd = "select Name from transfer where slaveID=@slaveId;";
                reader = CreateReader(cmd, "@slaveId", slaveId);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        filename = reader.GetString(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return filename;
        }

        /// <summary>
        /// Drops every transfer of one display; UpdateConnectionState calls it when a display is
        /// found inactive.
        /// </summary>
        void DeleteTransfer(uint displayId)
        {
            try
            {
                string cmd = "delete from transfer where slaveID=@displayId;";
                ExecuteCommand(cmd, "@displayId", displayId);
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
        }

        #endregion

        #region RemoteCommands

        /// <summary>
        /// Loads all commands of a display. The command type text is compared case-insensitively
        /// with three names, and any other text becomes ExecuteMacro. A NULL execution time gives
        /// hasExecutionTime false and executionTime set to the current time.
        /// </summary>
        public List<DSRemoteControl> RemoteCommandBySlave(uint slaveId)
        {
            List<DSRemoteControl> retVal = new List<DSRemoteControl>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select * from remotecontrol where slaveID = @slaveId;";
                reader = CreateReader(cmd, "@slaveId", slaveId);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        bool hasExecutionTime = false;
                        DateTime executionTime = DateTime.Now;
                        if (!reader.IsDBNull(4))
                        {
                            hasExecutionTime = true;
                            executionTime = reader.GetDateTime(4);
                        }
                        RemoteCommandType type = RemoteCommandType.ExecuteMacro;
                        string str = reader.GetString(2);
                        // The inserts store type.ToString(), so ExecuteButton is written as that
                        // name and matches executebutton here.
                        if (str.ToLower() == "executebutton")
                        {
                            type = RemoteCommandType.ExecuteButton;
                        }
                        else if (str.ToLower() == "changevariable")
                        {
                            type = RemoteCommandType.ChangeVariable;
                        }
                        else if (str.ToLower() == "jumptopage")
                        {
                            type = RemoteCommandType.JumpToPage;
                        }
                        retVal.Add(new DSRemoteControl(uint.Parse(reader.GetValue(0).ToString()), slaveId, type, reader.GetString(3), hasExecutionTime, executionTime));
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Inserts a command without an execution time; the column stays NULL, which the reader
        /// reports as no execution time.
        /// </summary>
        public bool InsertRemoteCommand(uint slaveId, RemoteCommandType type, string param)
        {
            bool retVal = false;
            try
            {
                string cmd = "insert into remotecontrol (slaveID, commandType, parameters) values (@slaveId, @commandType, @parameters);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@commandType", type.ToString());
                parameters.Add("@parameters", param);
                retVal = ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Inserts a command with a scheduled execution time; the type is stored by name.
        /// </summary>
        public bool InsertRemoteCommand(uint slaveId, RemoteCommandType type, string param, DateTime executionTime)
        {
            bool retVal = false;
            try
            {
                string cmd = "insert into remotecontrol (slaveID, commandType, parameters, executionTime) values (@slaveId, @commandType, @parameters, @executionTime);";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveId", slaveId);
                parameters.Add("@commandType", type.ToString());
                parameters.Add("@parameters", param);
                parameters.Add("@executionTime", executionTime);
                retVal = ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Replaces type, parameters and execution time of one command and stamps LastUpdated on
        /// success.
        /// </summary>
        public bool UpdateRemoteCommand(uint id, RemoteCommandType type, string param, DateTime executionTime)
        {
            try
            {
                string cmd = "";

                cmd = "update remotecontrol set commandType=@type, parameters=@parameters, executionTime=@executionTime where ID=@id;";

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@type", type.ToString());
                parameters.Add("@parameters", param);
                parameters.Add("@executionTime", executionTime);
                parameters.Add("@id", id);
                bool success = ExecuteCommand(cmd, parameters) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes one command by id and stamps LastUpdated on success.
        /// </summary>
        public bool DeleteRemoteCommand(uint id)
        {
            try
            {
                string cmd = "delete from remotecontrol where ID=@id;";
                bool success = ExecuteCommand(cmd, "@id", id) > 0;
                if (success)
                    LastUpdated = DateTime.Now;
                return success;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Reads the display's initialized column inverted: true means initialized is false.
        /// SlaveSetUpdated writes the inverse in the same way, so after SlaveSetUpdated(id, true)
        /// this returns true.
        /// </summary>
        public bool SlaveHasUpdated(uint slaveId)
        {
            bool retVal = false;
            DbDataReader reader = null;
            try
            {
                string cmd = "select initialized from slave where ID=@slaveId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@slaveId", slaveId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        retVal = !reader.GetBoolean(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Stores the negation of updated in the initialized column; false means no display had
        /// this id.
        /// </summary>
        public bool SlaveSetUpdated(uint slaveId, bool updated)
        {
            try
            {
                string cmd = "update slave set initialized=@updated where ID=@slaveId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@updated", !updated);
                parameters.Add("@slaveId", slaveId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Lists the playlists that contain a media object; DISTINCT already removes duplicates and
        /// the Contains check keeps the list unique regardless.
        /// </summary>
        internal List<uint> PlaylistsByMediaObjectId(uint mediaObjectId)
        {
            List<uint> ids = new List<uint>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select distinct playlistID from playlist_mediaObject where mediaobjectID=@mediaObjectId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@mediaObjectId", mediaObjectId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint id = uint.Parse(reader.GetValue(0).ToString());
                        if (!ids.Contains(id))
                            ids.Add(id);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return ids;
        }

        /// <summary>
        /// The same display can appear for several appointments or fields, so duplicates are
        /// dropped in memory.
        /// </summary>
        internal List<uint> SlavesByPlaylistId(uint playlistId)
        {
            List<uint> ids = new List<uint>();
            DbDataReader reader = null;
            try
            {
                string cmd = "select slaveID from app_field_playlist where playlistID=@playlistId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@playlistId", playlistId);
                reader = CreateReader(cmd, parameters);
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        uint id = uint.Parse(reader.GetValue(0).ToString());
                        if (!ids.Contains(id))
                            ids.Add(id);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return ids;
        }

        /// <summary>
        /// Returns an empty string both for a missing group and for a group without a project.
        /// </summary>
        internal string ProjectByDisplayGroup(uint displayGroupId)
        {
            DSSlaveGroup g = DisplayGroupAt(displayGroupId);
            if (g != null)
            {
                return g.ProjectName;
            }
            return "";
        }

        /// <summary>
        /// Marks a display disconnected and drops its transfers when it is flagged connected but
        /// its last activity lies more than 30 seconds before the server's current time. With last
        /// activity 10:00:00 and server time 10:00:45 the gap is 45 seconds and the display is
        /// disconnected; at 10:00:20 it stays connected. The display writes use the server's NOW(),
        /// so both values come from the same clock.
        /// </summary>
        internal void UpdateConnectionState(uint displayId)
        {
            DSDisplay d = DisplayAt(displayId);
            if (d != null)
            {
                if (d.Connected)
                {
                    if ((GetServerTime() - d.LastActivity).TotalSeconds > 30)
                    {
                        DisconnectDisplay(displayId);
                        // Transfers of an inactive display are removed so the upload and download
                        // counts no longer include them.
                        DeleteTransfer(displayId);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the path of a display's latest screenshot; DisconnectDisplay clears it again.
        /// </summary>
        internal bool UpdateScreenshotPath(uint slaveId, string path)
        {
            try
            {
                string cmd = "update slave set screenshotPath=@path where ID=@slaveId;";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("@path", path);
                parameters.Add("@slaveId", slaveId);
                return ExecuteCommand(cmd, parameters) > 0;
            }
            catch (Exception e)
            {
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Asks the database for NOW(); on failure or with no row it returns this computer's clock
        /// instead.
        /// </summary>
        internal DateTime GetServerTime()
        {
            DateTime retVal = DateTime.Now;
            DbDataReader reader = null;
            try
            {
                string cmd = "select NOW();";
                reader = CreateReader(cmd);
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        retVal = reader.GetDateTime(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                if (reader != null)
                    reader.Close();
                Reconnect();
                Program.WriteLog(SharedLibrary.Components.RM.GetString("DB_ERROR") + " in " + MethodBase.GetCurrentMethod().Name + "\r\n" + e.Message);
            }
            return retVal;
        }
    }
}
