using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.AccessControl;
using SharedLibrary;
using SharedLibrary.Components;
using System.Security.Principal;

namespace priberel.DigitalSignage.Controls
{
    public partial class DSTabSystem : System.Windows.Forms.UserControl
    {
        #region attributes
        Database.DSBackend db;
        Database.DSOperator currentUser;
        Database.DSOperatorGroup currentUsersGroup;
        Database.DSSettings settings;
        bool initialized;
        #endregion

        #region Windows DLL import

        /// <summary>
        /// The WNetGetConnection function retrieves the name of the network resource associated with a local device. 
        /// Used in ConvertToUNC
        /// </summary>
        /// <param name="localName">
        /// kxLocal name of the connection. For example, "J:" 
        /// </param>
        /// <param name="remoteName">
        /// Buffer to receive the network path associated with the 
        /// local device specified by lpLocalName, if the function 
        /// succeeds. 
        /// 
        /// A StringBuilder must be passed to function
        /// (Example: StringBuilder sb = new StringBuilder(500); 
        /// 
        /// as an arguement for this paramater.
        /// </param>
        /// <param name="remoteSize">
        /// Size, in characters, of the lpRemoteName buffer.
        /// Default value is 500 for StringBuilder
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is NO_ERROR. 
        /// </returns>
        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        private static extern int WNetGetConnection(
              string localName,			// kxLocal name of the connection
              StringBuilder remoteName,	// Remote resource associated with the local device,
            // or a zero-length string
            ref int remoteSize);        // on entry: the size of the buffer pointed to 
        #region on exit: the number of characters in the buffer 
        /* If the buffer is not large enough, the function returns 
         * ERROR_MORE_DATA and stores the required buffer size, in 
         * characters, including the terminating null character, 
         * into the integer variable pointed to by lpnBufferSize
         */
        #endregion
        #endregion

        #region accessors
        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }
        #endregion

        #region constructor
        public DSTabSystem()
        {
            InitializeComponent();
        }
        #endregion

        #region methods

        #region methods: public

        #region Init

        public void Init(Database.DSOperator currentUser, Database.DSOperatorGroup currentUsersGroup)
        {
            db = Program.DigitalSignageDBAdmin;
            this.currentUser = currentUser;
            this.currentUsersGroup = currentUsersGroup;
            // settings and Initialized are set only when the backend, user and group are all
            // present. Otherwise settings stays null and UpdateContent skips the transfer and
            // duration controls.
            if (db != null && currentUser != null && currentUsersGroup != null)
            {
                settings = db.Settings;
                Initialized = true;
            }

            // The transfer-table reset button and its label are hidden after every Init.
            btnResetTransferTable.Visible = 
                label9.Visible = 
                false;
        }
        #endregion

        #region UpdateContent
        public void UpdateContent()
        {
            if (db.Connected)
                lblStatusDBServer.Text = RM.GetString("CONNECTED");
            else
                lblStatusDBServer.Text = RM.GetString("DISCONNECTED");

            if (settings != null)
            {
                // This is the reverse conversion, so 10500 ms shows as 10.5 s. Assigning a new
                // Value raises ValueChanged, and that handler writes the value back and saves it.
                numPageDurationInSeconds.Value = (decimal)settings.DefaultPageDuration / 1000;

                // A TransferMode other than these two leaves the controls as they are.
                if (settings.TransferMode == Database.TransferMode.SharedFolder)
                {
                    radioFTP.Checked =
                        btnChangeFTPSettings.Enabled =
                        btnTestFTPSettings.Enabled =
                        false;
                    radioSharedFolder.Checked = 
                        btnChangedSharedFolderPath.Enabled = 
                        true;
                    txtSharedFolderPath.Text = settings.PathSharedFolder;
                }
                else if (settings.TransferMode == Database.TransferMode.FTP)
                {
                    radioFTP.Checked =
                        btnChangeFTPSettings.Enabled =
                        btnTestFTPSettings.Enabled =
                        true;
                    radioSharedFolder.Checked = 
                        btnChangedSharedFolderPath.Enabled = 
                        false;
                    txtFTPServername.Text = settings.FTPSettings.Address + ":" + settings.FTPSettings.Port;
                }
            }
        }
        #endregion

        #endregion

        #region methods: private

        #region Event handlers

        private void radioSharedFolder_Click(object sender, EventArgs e)
        {
            // Both radio buttons have AutoCheck off, so the checked state is only ever set in
            // code, here and in UpdateContent.
            radioFTP.Checked = 
                btnChangeFTPSettings.Enabled =
                btnTestFTPSettings.Enabled =
                false;
            radioSharedFolder.Checked =
            btnChangedSharedFolderPath.Enabled = 
                true;

            txtSharedFolderPath.Text = settings.PathSharedFolder;
            settings.TransferMode = Database.TransferMode.SharedFolder;
            settings.SaveToDatabase();
        }

        private void radioFTP_Click(object sender, EventArgs e)
        {
            radioFTP.Checked =
                btnChangeFTPSettings.Enabled =
                btnTestFTPSettings.Enabled = 
                true;
            
            radioSharedFolder.Checked = 
                btnChangedSharedFolderPath.Enabled =
                false;

            txtFTPServername.Text = settings.FTPSettings.Address + ":" + settings.FTPSettings.Port;
            settings.TransferMode = Database.TransferMode.FTP;
            settings.SaveToDatabase();
        }

        private void btnChangedSharedFolderPath_Click(object sender, EventArgs e)
        {
            // The dialog starts at the stored folder only when one is set.
            if (settings.PathSharedFolder != "")
                folderBrowserDialog1.SelectedPath = settings.PathSharedFolder;
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string path = folderBrowserDialog1.SelectedPath;
                Uri folder = new Uri(path);
                // Uri.IsUnc is true only for \\server\share style paths, so drive-letter paths go
                // through ConvertToUNC.
                if (!folder.IsUnc)
                {
                    path = ConvertToUNC(path);
                }

                if (path.Length == 0)
                {
                    MessageBox.Show(RM.GetString("ERROR_NO_NETWORK_PATH"));
                    return;
                }

                Uri pathAsUri = new Uri(path);
                // Only UNC paths are stored. A local path shows an error and leaves
                // PathSharedFolder unchanged.
                if (pathAsUri.IsUnc == true)
                {
                    settings.PathSharedFolder = path;
                    txtSharedFolderPath.Text = settings.PathSharedFolder;
                    settings.SaveToDatabase();
                }
                else
                    MessageBox.Show(RM.GetString("ERROR_NO_NETWORK_PATH"));
            }
        }

        private void btnChangeFTPSettings_Click(object sender, EventArgs e)
        {
            // The dialog works on the result of Clone. settings.FTPSettings is reassigned and
            // saved only on OK, so a cancel changes nothing.
            using(Forms.DSFTPSettings ftpSettings = new Forms.DSFTPSettings(settings.FTPSettings.Clone()))
            {
                if (ftpSettings.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    settings.FTPSettings = ftpSettings.FTPSettings.Clone();
                    settings.SaveToDatabase();
                    // This refreshes the server box with the new address and port.
                    UpdateContent();
                }
            }
        }

        private void btnDBReset_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                RM.GetString("RESET_DB"),
                RM.GetString("RESET_DB_QUESTION"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                db.ResetDatabase();
            }
        }

        private void btnCreateBackup_Click(object sender, EventArgs e)
        {
			// openFileDialog1 has CheckFileExists off, so a backup file name that does not yet
			// exist can be entered.
			openFileDialog1.FileName = "Backup.sql";
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				db.CreateBackup(openFileDialog1.FileName);
			}
        }

        private void btnLoadBackup_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                RM.GetString("LOAD_BACKUP"), 
                RM.GetString("LOAD_BACKUP_QUESTION"), 
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                    db.ResetDatabaseWithBackup(openFileDialog1.FileName);
            }
        }

        private void btnLoadLogfile_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Not implemented yet");
        }

        private void numPageDurationInSeconds_ValueChanged(object sender, EventArgs e)
        {
            // The control holds seconds with one decimal and the setting holds whole milliseconds,
            // so 10.5 s is stored as 10500. With the designer range of 0.1 to 3600 s, the stored
            // value runs from 100 to 3,600,000.
            settings.DefaultPageDuration = (uint)((double)((double)numPageDurationInSeconds.Value) * 1000);
            settings.SaveToDatabase();
        }
        #endregion

        #region ConvertToUNC
        /// <summary>
        /// 
        /// Convert a path to UNC path removing references to mapped drives
        /// in the path.
        ///The function takes a path, for example,
        ///"h:\Folder", if "h:" is drive mapped 
        ///to the share "Share" on computer "Server", 
        ///then the function will
        ///return "\\Server\Share\Folder".
        ///
        /// **(Of course, the server name in UNC path may be an IP address.)
        /// </summary>
        /// <param name="sPath">
        /// Path to convert, for example "h:\Folder"
        /// </param>
        /// <returns>String</returns>
        public static string ConvertToUNC(String sPath)
        {
            // Blank or whitespace input returns an empty string before any file system access.
            if (sPath.Trim().Length == 0)
            {
                return "";
            }

            String functionReturnValue = "";

            DirectoryInfo dir = new DirectoryInfo(sPath);
            FileInfo fi = new FileInfo(sPath);

            try
            {
                // Building DirectorySecurity can throw when access is denied. In that case the
                // catch below returns an empty string.
                if (dir.Exists || fi.Exists)
                {

                    //Get List of rules associated with path
                    DirectorySecurity dirSec = new DirectorySecurity(sPath, AccessControlSections.Access);

                    StringBuilder sb = new StringBuilder(500);
                    int sbCapacity = sb.Capacity; //Default is 500

                    // Only the first two characters, the drive such as "h:", are resolved. The
                    // rest of the path is appended unchanged, so "h:\Folder" on a drive mapped to
                    // \\Server\Share becomes "\\Server\Share\Folder".
                    WNetGetConnection(sPath.Substring(0, 2),
                        sb, ref sbCapacity);

                    functionReturnValue = sb.ToString();

                    // An empty buffer means the drive is not a network mapping, so the trimmed
                    // input comes back and the caller rejects it as not UNC.
                    if (functionReturnValue.Length > 0)
                    {
                        return (functionReturnValue + sPath.Substring(2)).Trim();
                    }
                    else
                    {
                        return sPath.Trim();
                    }
                    
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Der angegebene Pfad ist nicht existent oder es bestehen keine Zugriffsrechte.", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " - Fehler", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            catch (Exception){ }
            // An empty string is returned for a missing path, for a path shorter than two
            // characters, and for any exception.
            return "";
        }

        #endregion

        private void numFadeDurationInMs_ValueChanged(object sender, EventArgs e)
        {
            // The fade value is already in milliseconds, from 0 to 15000 in steps of 100, so it is
            // stored as a whole number with no conversion.
            settings.DefaultFadeDuration = (uint)numFadeDurationInMs.Value;
            settings.SaveToDatabase();
        }
        #endregion

        private void btnTestFTPSettings_Click(object sender, EventArgs e)
        {
            // The wait cursor stays up for the duration of the TestSetting call.
            this.Cursor = Cursors.WaitCursor;
            FileStorageFTP.TestSetting(settings.FTPSettings);
            this.Cursor = Cursors.Default;
        }

        private void btnResetTransferTable_Click(object sender, EventArgs e)
        {
            db.ResetTransferTable();
            // The button stays disabled after one reset.
            btnResetTransferTable.Enabled = false;
        }

        #endregion
    }
}
