using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Copies media files into a folder of the signage storage (the shared folder, or the FTP
    /// server) and records each one as a media object of that folder. A file already in the
    /// folder is overwritten, after asking when askToOverwrite is set; a file that already lies
    /// at its target (synchronizing the shared folder) is only recorded. The dialog ends with OK
    /// when at least one file was taken over.
    /// </summary>
    public class DSFileTransfer : System.Windows.Forms.Form
    {
        private const int bufferSize = 65536;

        private DSBackend db;
        private List<FileInfo> files;
        private string targetPath;
        private uint folderId;
        private uint operatorId;
        private bool askToOverwrite;
        private bool running;
        private bool cancelled;

        private Label labelFile;
        private Label labelStatus;
        private ProgressBar progressFile;
        private ProgressBar progressTotal;
        private Button btnCancel;

        public DSFileTransfer(DSBackend db, List<FileInfo> files, string targetPath, uint folderId, uint operatorId, bool askToOverwrite)
        {
            this.db = db;
            this.files = files ?? new List<FileInfo>();
            this.targetPath = targetPath ?? "";
            this.folderId = folderId;
            this.operatorId = operatorId;
            this.askToOverwrite = askToOverwrite;
            InitializeComponent();
            this.Shown += new EventHandler(DSFileTransfer_Shown);
            this.FormClosing += new FormClosingEventHandler(DSFileTransfer_FormClosing);
        }

        private void DSFileTransfer_Shown(object sender, EventArgs e)
        {
            running = true;
            int transferred = 0;
            List<string> errors = new List<string>();
            try
            {
                DSSettings settings = db.Settings;
                if (settings == null)
                {
                    errors.Add(SharedLibrary.Components.RM.GetString("DB_ERROR"));
                }
                else
                {
                    transferred = TransferFiles(settings, errors);
                }
            }
            finally
            {
                running = false;
            }

            if (errors.Count > 0)
            {
                MessageBox.Show(this, string.Join("\r\n", errors.ToArray()), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.DialogResult = transferred > 0 ? DialogResult.OK : DialogResult.Cancel;
            this.Close();
        }

        private int TransferFiles(DSSettings settings, List<string> errors)
        {
            int transferred = 0;
            bool shared = settings.TransferMode == Database.TransferMode.SharedFolder;
            List<DSMediaobject> existing = db.MediaObjctsInFolder(folderId);

            progressTotal.Maximum = Math.Max(1, files.Count);
            for (int i = 0; i < files.Count && !cancelled; i++)
            {
                FileInfo file = files[i];
                labelFile.Text = "File " + (i + 1) + " of " + files.Count + ": " + file.Name;
                labelStatus.Text = "";
                progressFile.Value = 0;
                Application.DoEvents();

                DSMediaobject old = null;
                foreach (DSMediaobject media in existing)
                {
                    if (string.Equals(media.FullName, file.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        old = media;
                        break;
                    }
                }

                if (old != null && askToOverwrite)
                {
                    DialogResult answer = MessageBox.Show(this, "The file \"" + file.Name + "\" exists in this folder already. Overwrite it?",
                        this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (answer == DialogResult.Cancel)
                        break;
                    if (answer == DialogResult.No)
                    {
                        progressTotal.Value = i + 1;
                        continue;
                    }
                }

                try
                {
                    if (shared)
                        CopyToSharedFolder(file);
                    else
                        UploadToFTP(settings.FTPSettings, file);

                    if (cancelled)
                        break;

                    if (SaveMediaObject(file, old))
                        transferred++;
                    else
                        errors.Add(file.Name + ": " + SharedLibrary.Components.RM.GetString("DB_ERROR"));
                }
                catch (Exception ex)
                {
                    errors.Add(file.Name + ": " + ex.Message);
                    Program.WriteLog("DSFileTransfer " + file.FullName + ": " + ex.Message);
                }
                progressTotal.Value = i + 1;
            }
            return transferred;
        }

        /// <summary>
        /// Copies the file in blocks to the shared folder, keeping the dialog responsive; a file
        /// that already lies there is left as it is.
        /// </summary>
        private void CopyToSharedFolder(FileInfo file)
        {
            string destination = targetPath + file.Name;
            if (string.Equals(Path.GetFullPath(file.FullName), Path.GetFullPath(destination), StringComparison.OrdinalIgnoreCase))
            {
                progressFile.Value = progressFile.Maximum;
                return;
            }

            long length = file.Length;
            long copied = 0;
            byte[] buffer = new byte[bufferSize];
            using (FileStream source = File.OpenRead(file.FullName))
            using (FileStream target = new FileStream(destination, FileMode.Create, FileAccess.Write))
            {
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    copied += read;
                    progressFile.Value = length > 0 ? (int)(copied * 100 / length) : 100;
                    labelStatus.Text = copied + " / " + length;
                    Application.DoEvents();
                    if (cancelled)
                        break;
                }
            }
            if (cancelled)
            {
                try
                {
                    File.Delete(destination);
                }
                catch { }
            }
        }

        private void UploadToFTP(FTPSettings ftpSettings, FileInfo file)
        {
            string path = ("/" + targetPath + file.Name).Replace("\\", "/");
            while (path.Contains("//"))
                path = path.Replace("//", "/");
            Uri target = new Uri("ftp://" + ftpSettings.Address + path);
            FtpUploader.Upload(target, file.FullName, ftpSettings.User, ftpSettings.Password, labelStatus, progressFile);
        }

        /// <summary>
        /// Records the file as media object of the folder, or refreshes the record it replaced.
        /// </summary>
        private bool SaveMediaObject(FileInfo file, DSMediaobject old)
        {
            DSMediaobject obj = old ?? new DSMediaobject(0);
            string mediaName = file.Name;
            int index = mediaName.LastIndexOf('.');
            if (index > 0)
                mediaName = mediaName.Substring(0, index);

            obj.MediaName = mediaName;
            obj.FullName = file.Name;
            obj.CreationDate = DateTime.Now;
            obj.FileSize = file.Length;
            obj.Type = MediaTypeOf(file.Name);
            obj.FatherFolderId = folderId;
            obj.OperatorId = operatorId;
            obj.PageCount = 0;
            obj.TextobjectText = "";
            if (obj.Type == DSMediaType.Image)
                obj.TextobjectText = ImageSize(file);
            else if (obj.Type == DSMediaType.PDF)
                obj.PageCount = PdfPageCount(file);

            return old == null ? db.InsertMediaObject(obj) : db.UpdateMediaObject(obj);
        }

        internal static DSMediaType MediaTypeOf(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".gif":
                case ".bmp":
                case ".tif":
                case ".tiff":
                    return DSMediaType.Image;
                case ".ppt":
                case ".pps":
                case ".pptx":
                case ".ppsx":
                    return DSMediaType.PPT;
                case ".pdf":
                    return DSMediaType.PDF;
                case ".swf":
                    return DSMediaType.SWF;
                case ".htm":
                case ".html":
                    return DSMediaType.HTML;
                case ".exe":
                    return DSMediaType.Executable;
                default:
                    return DSMediaType.Video;
            }
        }

        /// <summary>
        /// The resolution of an image as "width x height", or empty when it cannot be read.
        /// </summary>
        private static string ImageSize(FileInfo file)
        {
            try
            {
                using (FileStream stream = File.OpenRead(file.FullName))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    return image.Width + " x " + image.Height;
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Counts the page objects of a PDF file; 0 when none are found.
        /// </summary>
        private static int PdfPageCount(FileInfo file)
        {
            try
            {
                string content = File.ReadAllText(file.FullName, System.Text.Encoding.GetEncoding(28591));
                return Regex.Matches(content, @"/Type\s*/Page(?![a-zA-Z])").Count;
            }
            catch
            {
                return 0;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            cancelled = true;
            if (!running)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void DSFileTransfer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While a file is being transferred the dialog only asks the loop to stop.
            if (running)
            {
                cancelled = true;
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            this.labelFile = new Label();
            this.labelStatus = new Label();
            this.progressFile = new ProgressBar();
            this.progressTotal = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelFile
            // 
            this.labelFile.AutoEllipsis = true;
            this.labelFile.Location = new Point(12, 12);
            this.labelFile.Size = new Size(396, 20);
            // 
            // progressFile
            // 
            this.progressFile.Location = new Point(12, 36);
            this.progressFile.Size = new Size(396, 18);
            this.progressFile.Maximum = 100;
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new Point(12, 58);
            this.labelStatus.Size = new Size(396, 20);
            // 
            // progressTotal
            // 
            this.progressTotal.Location = new Point(12, 82);
            this.progressTotal.Size = new Size(396, 18);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(333, 110);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // DSFileTransfer
            // 
            this.ClientSize = new Size(420, 147);
            this.ControlBox = false;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.progressFile);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressTotal);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSFileTransfer";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "File transfer";
            this.ResumeLayout(false);
        }
    }
}
