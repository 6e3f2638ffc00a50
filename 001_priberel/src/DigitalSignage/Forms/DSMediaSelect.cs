/*
 * Lets the user pick media objects from the signage folder tree and returns them to the caller. On
 * load the backend's folder tree fills the tree view and the root is selected; every selection
 * change raises AfterSelect, which rebuilds the list with subfolder rows first and then media
 * rows. Folder rows use image index 0, and every handler treats index 0 as a folder. OK copies the
 * IDs of the selected media rows into SelectedMediaObjectIDs and remembers the folder node.
 * Selection and hovering drive a preview panel that StartPreview fills by media type and
 * StopPreview empties. The add buttons open editor or transfer dialogs and reload the list when
 * those return OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using System.IO;
using priberel.DigitalSignage.Forms;
using AxGdViewer4;

namespace priberel.DigitalSignage.Forms
{
    public partial class DSMediaSelect : Form
    {
        #region Constants

        /// <summary>
        /// Bytes in one mebibyte (1024 × 1024), used to show folder sizes in MB; for example
        /// 3145728 bytes becomes "3 MB".
        /// </summary>
        private const double MB_SIZE = 1048576;

        #endregion

        #region Properties

        /// <summary>
        /// Filled only by btnOK_Click, which clears it first; it can be empty even after OK if only
        /// folder rows were selected.
        /// </summary>
        public List<uint> SelectedMediaObjectIDs
        {
            get { return selectedMediaObjectIDs; }
        }

        /// <summary>
        /// Only usable after OK was pressed; before that lastSelectedFolder is null and this getter
        /// throws.
        /// </summary>
        public uint LastSelectedFolderID
        {
            get { return UInt32.Parse(lastSelectedFolder.Tag.ToString()); }
        }

        #endregion

        #region Variables

        private List<uint> selectedMediaObjectIDs = new List<uint>();
        /// <summary>
        /// Tree node that was selected when OK was pressed.
        /// </summary>
        private TreeNode lastSelectedFolder;
        private DSBackend db;
        /// <summary>
        /// Picked in the constructor from the transfer mode; AddNewFolder creates folders through
        /// it, and its concrete type decides the path form used in AddFilesToSelectedFolder.
        /// </summary>
        private IFileStorage fileStorage;
        /// <summary>
        /// Prefix put in front of the backend-built directory path to get a local file path for
        /// previews.
        /// </summary>
        private string pathSharedFolder = "";

        private DSOperator currentUser;
        private DSOperatorGroup currentUserGroup;

        /// <summary>
        /// Preview players; StopPreview stops or closes each one only when its field is non-null.
        /// </summary>
        private AxShockwaveFlashObjects.AxShockwaveFlash axSWFPlugin;
        private AxGdViewer4.AxGdViewer GdViewer;
        /// <summary>
        /// Created on demand by PlayMedia and disposed and nulled by StopPreview, so each stream
        /// preview gets a fresh control.
        /// </summary>
        private Vlc.DotNet.Forms.VlcControl vlcControl;
        private OpenFileDialog fileDialogMediaFiles;

        /// <summary>
        /// When true, leaving the list with the mouse does not stop the running preview.
        /// </summary>
        private bool createsPDFViewer = false;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first so the designer controls exist before the handlers
        /// below touch them. Database settings are read once here, so later changes to the transfer
        /// mode do not affect an open dialog.
        /// </summary>
        public DSMediaSelect(uint preselectedFolderID, DSOperator currentUser, DSOperatorGroup currentUserGroup)
        {
            this.InitializeComponent();

            this.fileDialogMediaFiles = new System.Windows.Forms.OpenFileDialog();
            this.fileDialogMediaFiles.Title = SharedLibrary.Components.RM.GetString("ADD_MEDIA_FILES");
            this.fileDialogMediaFiles.Multiselect = true;

            this.db = Program.DigitalSignageDBAdmin;
            this.pathSharedFolder = db.Settings.PathSharedFolder;

            if (db.Settings.TransferMode == TransferMode.SharedFolder)
                this.fileStorage = new FileStorageShared();
            else
                this.fileStorage = new FileStorageFTP();

            this.currentUser = currentUser;
            this.currentUserGroup = currentUserGroup;
        }

        #endregion

        #region Form Loader & Destructors

        /// <summary>
        /// Selecting Nodes[0] raises AfterSelect, which fills the list and sets button visibility,
        /// so FolderUp is hidden afterwards. Setting Checked in code does not raise Click, so the
        /// stored setting is not written back.
        /// </summary>
        private void DSMediaSelect_Load(object sender, EventArgs e)
        {
            this.FillFoldersTreeView();
            this.treeViewFolders.SelectedNode = this.treeViewFolders.Nodes[0];
            this.btnFolderUp.Visible = false;

            this.chkPreview.Checked = Program.MySettings.MediaPreview;
        }

        #endregion

        #region Handling Events & Preview

        /// <summary>
        /// The list is cleared too, because its rows belong to the folder that was shown before.
        /// The backend supplies the whole hierarchy as a single root node.
        /// </summary>
        private void FillFoldersTreeView()
        {
            this.treeViewFolders.Nodes.Clear();
            this.listViewMediaobjects.Items.Clear();

            this.treeViewFolders.Nodes.Add(db.FoldersAsTreeNode);
            this.treeViewFolders.ExpandAll();
        }

        /// <summary>
        /// Any selection enables OK, folders included; btnOK_Click drops the folder rows later. A
        /// preview starts only when exactly one row is selected and previews are switched on.
        /// </summary>
        private void listViewMediaobjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.listViewMediaobjects.SelectedItems.Count > 0;

            if (Program.MySettings.MediaPreview && this.listViewMediaobjects.SelectedItems.Count == 1)
            {
                this.StartPreview(this.listViewMediaobjects.SelectedItems[0]);
            }
        }

        /// <summary>
        /// A folder row opens that folder by index. This relies on folder rows being first in the
        /// list and in the same order as the selected node's children. Any other double-click acts
        /// like OK, but only while OK is enabled.
        /// </summary>
        private void listViewMediaobjects_DoubleClick(object sender, EventArgs e)
        {
            if (this.listViewMediaobjects.SelectedItems.Count == 1 && 
                this.listViewMediaobjects.SelectedItems[0].ImageIndex == 0)
            {
                this.treeViewFolders.SelectedNode = this.treeViewFolders.SelectedNode.Nodes[this.listViewMediaobjects.SelectedIndices[0]];
            }
            else
            {
                if (this.btnOK.Enabled)
                    this.btnOK_Click(sender, e);
            }
        }

        /// <summary>
        /// Rows with image index 0 are folders, which have no Tag, so they are skipped. Setting
        /// DialogResult closes the modal dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.selectedMediaObjectIDs.Clear();
            this.lastSelectedFolder = this.treeViewFolders.SelectedNode;

            foreach (ListViewItem item in this.listViewMediaobjects.SelectedItems)
            {
                if (item.ImageIndex != 0)
                    this.selectedMediaObjectIDs.Add(UInt32.Parse(item.Tag.ToString()));
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The row's Tag holds the media object ID, which is used to look up the object. Every type
        /// is previewed only when a file exists at the built path, and that includes the URL and
        /// text types.
        /// </summary>
        private void StartPreview(ListViewItem hoverItem)
        {
            if (hoverItem != null && hoverItem.ImageIndex != 0)
            {
                DSMediaobject mediaobject = db.MediaObjectAt(UInt32.Parse(hoverItem.Tag.ToString()));
                string path = this.pathSharedFolder + Program.DigitalSignageDBAdmin.BuildDirectoryPath(mediaobject.FullName, mediaobject.FatherFolderId);

                if (File.Exists(path))
                {
                    this.panelPreview.Controls.Clear();

                    switch (mediaobject.Type)
                    {
                        case DSMediaType.Image:
                            {
                                // The image is copied into a new Bitmap because Image.FromStream
                                // needs its stream open for the image's lifetime; the copy lets
                                // the file be closed right away.
                                using (Stream stream = File.OpenRead(path))
                                using (Image img = Image.FromStream(stream))
                                {
                                    this.panelPreview.BackgroundImage = new Bitmap(img);
                                }
                                break;
                            }
                        case DSMediaType.Website:
                            {
                                WebBrowser wb = new WebBrowser();
                                // An invalid or missing URL is ignored, and an empty browser is
                                // still shown.
                                try
                                {
                                        wb.ScriptErrorsSuppressed = true;
                                        wb.Url = new Uri(mediaobject.WebsiteUrl);
                                }
                                catch { }
                                wb.Dock = DockStyle.Fill;
                                this.panelPreview.Controls.Add(wb);

                                break;
                            }
                        case DSMediaType.Text:
                            {
                                Label lbl = new Label();
                                lbl.Text = mediaobject.TextobjectText;
                                lbl.Dock = DockStyle.Fill;
                                this.panelPreview.Controls.Add(lbl);
                                break;
                            }
                        case DSMediaType.Stream:
                            {
                                PlayMedia(mediaobject.StreamUrl);
                                break;
                            }
                        case DSMediaType.SWF:
                            {
                                PlaySWF(path);
                                break;
                            }
                        case DSMediaType.PDF:
                            {
                                PlayPDF(path);
                                break;
                            }
                        case DSMediaType.Video:
                            {
                                break;
                            }
                        case DSMediaType.Playlist:
                            {
                                break;
                            }

                        default: break;
                    }

                    this.panelPreview.Visible = true;
                    this.panelPreview.BringToFront();
                }
            }
        }

        /// <summary>
        /// Hides the panel and releases the background image. It halts Flash playback and closes
        /// the PDF viewer image. The VLC control is disposed, so the next PlayMedia builds a new
        /// one.
        /// </summary>
        private void StopPreview()
        {
            this.panelPreview.Visible = false;
            this.panelPreview.BackgroundImage = null;

            if (this.axSWFPlugin != null)
            {
                this.axSWFPlugin.StopPlay();
                this.axSWFPlugin.Stop();
            }

            if (this.GdViewer != null)
            {
                this.GdViewer.Hide();
                this.GdViewer.CloseImage();
                this.GdViewer.SendToBack();
            }

            if (this.vlcControl != null)
            {
                this.vlcControl.Manager.Stop();
                this.vlcControl.Visible = false;
                this.vlcControl.Dispose();
                this.vlcControl = null;
            }
        }

        /// <summary>
        /// Runs for clicks, code selection and navigation alike. The add buttons appear only below
        /// the root and only if the user's group has MediaAdd; otherwise their visibility is left
        /// unchanged. The folder-add button is always hidden.
        /// </summary>
        private void treeViewFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.treeViewFolders.SelectedNode.Expand();
            this.UpdateMediaObjectsList(UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString()));
            this.btnFolderUp.Visible = this.treeViewFolders.SelectedNode.Level > 0;

            if (currentUserGroup.MediaAdd)
            {
                this.btnAddText.Visible = this.btnAddUrl.Visible = 
                    this.btnAddLive.Visible = this.btnAddMedia.Visible = 
                    this.treeViewFolders.SelectedNode.Level > 0;
            }

            this.btnAddFolder.Visible = false;
        }

        /// <summary>
        /// Rebuilds the list for one folder, with subfolder rows first and then media rows. Rows
        /// whose folder or file is missing are greyed out and get a localized suffix. Existence is
        /// checked only in shared-folder mode; in FTP mode every entry counts as present.
        /// </summary>
        private void UpdateMediaObjectsList(uint folderId)
        {
            this.listViewMediaobjects.Items.Clear();

            // Add folders to list

            foreach (DSFolder folder in db.SubFolders(folderId))
            {
                DSBackend.FolderInfo info = db.GetFolderInfo(folder.ID);

                // Columns are name, last date and time, and size rounded to two decimals; for
                // example 1572864 bytes gives "1.5 MB". Image index 0 is the folder icon.
                ListViewItem item = new ListViewItem(new string[] { 
                    folder.FolderName, 
                    info.folderDate.ToShortDateString() +" "+ info.folderDate.ToShortTimeString(), 
                    (Math.Round(info.folderSize / MB_SIZE, 2) + " MB") }, 0);


                string dirPath = "";
                dirPath = db.BuildDirectoryPathSharedFolder("", folder.ID);

                bool folderExists = false;

                if (db.Settings.TransferMode == TransferMode.FTP)
                        folderExists = true;
                else if (Directory.Exists(dirPath)) folderExists = true;

                item.ForeColor = Color.Black;
                if (!folderExists)
                {
                    item.ForeColor = Color.LightGray;
                    item.Text = item.Text + " " + SharedLibrary.Components.RM.GetString("FOLDER_DOES_NOT_EXIST");
                }

                listViewMediaobjects.Items.Add(item);
            }

            // Add files to list

            List<DSMediaobject> mediaObjectsAsList = db.MediaObjctsInFolder(folderId);
            string fPath = db.BuildDirectoryPathSharedFolder("", folderId);

            foreach (DSMediaobject mediaobject in mediaObjectsAsList)
            {
                // TimeSpan text is cut to two fractional digits, for example "00:01:05.1234567"
                // becomes "00:01:05.12". Without a fraction the text is kept as is, and a zero
                // duration shows "-".
                string durationOrRelation = "-";
                if (mediaobject.Duration.TotalSeconds > 0)
                {
                    durationOrRelation = mediaobject.Duration.ToString();
                    int indexOf = durationOrRelation.LastIndexOf('.');

                    if (indexOf != -1 && indexOf + 3 < durationOrRelation.Length)
                        durationOrRelation = durationOrRelation.Substring(0, durationOrRelation.LastIndexOf('.') + 3);
                }

                bool hasFile = false;

                // The second column is replaced with a type-specific value: caption text, PDF page
                // count, or the RSS, stream or site URL. Video, SWF and PPT keep the duration.
                // Only the types that set hasFile get a file-existence check.
                switch (mediaobject.Type)
                {
                    case DSMediaType.Image:
                        durationOrRelation = mediaobject.TextobjectText;
                        hasFile = true;
                        break;

                    case DSMediaType.PDF:
                        durationOrRelation = mediaobject.PageCount.ToString();
                        hasFile = true;
                        break;

                    case DSMediaType.RSS:
                        durationOrRelation = mediaobject.RSSUrl;
                        break;

                    case DSMediaType.Stream:
                        durationOrRelation = mediaobject.StreamUrl;
                        break;

                    case DSMediaType.Text:
                        durationOrRelation = mediaobject.TextobjectText;
                        break;

                    case DSMediaType.Website:
                        durationOrRelation = mediaobject.WebsiteUrl;
                        break;

                    case DSMediaType.Live:
                        // A stream value of "0" means the default channel; any other value is
                        // appended directly after "Channel".
                        if (mediaobject.StreamUrl == "0")
                        {
                            durationOrRelation = "Channel: Default";
                        }
                        else
                        {
                            durationOrRelation = "Channel" + mediaobject.StreamUrl;
                        }
                        break;

                    case DSMediaType.Video:
                    case DSMediaType.SWF:
                    case DSMediaType.PPT:
                        hasFile = true;
                        break;
                }

                // Casting the media type to int picks that type's icon from imageListMediaIcons.
                ListViewItem item = new ListViewItem(new string[] { 
                    mediaobject.FullName, 
                    durationOrRelation, 
                    mediaobject.CreationDate.ToShortDateString() +" "+ mediaobject.CreationDate.ToShortTimeString() }, 
                    (int)mediaobject.Type);

                item.Tag = mediaobject.ID;

                if (hasFile)
                {
                    string filePath = fPath + mediaobject.FullName;
                    bool fileExists = false;

                    if (db.Settings.TransferMode == TransferMode.FTP)
                            fileExists = true;
                    else if (File.Exists(filePath)) fileExists = true;

                    item.ForeColor = Color.Black;
                    if (!fileExists)
                    {
                        item.ForeColor = Color.LightGray;
                        item.Text = item.Text + " " + SharedLibrary.Components.RM.GetString("FILE_DOES_NOT_EXIST");
                    }
                }

                listViewMediaobjects.Items.Add(item);
            }
        }

        /// <summary>
        /// Moving to the parent raises AfterSelect, which reloads the list. The root has no parent,
        /// so nothing happens there.
        /// </summary>
        private void btnFolderUp2_Click(object sender, EventArgs e)
        {
            if (this.treeViewFolders.SelectedNode != null && this.treeViewFolders.SelectedNode.Level > 0)
            {
                this.treeViewFolders.SelectedNode = this.treeViewFolders.SelectedNode.Parent;
            }
        }

        private void btnViewDetails_Click(object sender, EventArgs e)
        {
            this.listViewMediaobjects.View = View.Details;
        }

        private void btnViewIcons_Click(object sender, EventArgs e)
        {
            this.listViewMediaobjects.View = View.LargeIcon;
        }

        /// <summary>
        /// The old preview is stopped first so that players do not overlap when the mouse moves
        /// between rows.
        /// </summary>
        private void listViewMediaobjects_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            if (Program.MySettings.MediaPreview)
            {
                ListViewItem item = e.Item;
                this.StopPreview();
                this.StartPreview(item);
            }
        }

        /// <summary>
        /// Plays the given location through VLC. The control is created once and kept until
        /// StopPreview disposes it. Clearing the media list makes sure only this item plays.
        /// </summary>
        private void PlayMedia(string path)
        {
            if (this.vlcControl == null)
            {
                this.vlcControl = new Vlc.DotNet.Forms.VlcControl();
                this.vlcControl.BackColor = Color.Black;
                this.vlcControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panelPreview.Controls.Add(this.vlcControl);
                this.vlcControl.BringToFront();
            }

            this.panelPreview.Visible = true;
            this.panelPreview.BringToFront();
            this.vlcControl.Visible = true;

            Vlc.DotNet.Core.Medias.FileMedia medium =
                new Vlc.DotNet.Core.Medias.FileMedia(path);
            this.vlcControl.Manager.MediaLibrary.MediaItems.Clear();
            this.vlcControl.Manager.MediaLibrary.MediaItems.Add(medium);
            this.vlcControl.Manager.Play(false);
        }

        private void PlayLiveVideo()
        {

        }

        //Media types:
        #region SWF

        private void PlaySWF(string path)
        {
            // The Flash control is made once and kept between previews. It is added back to the
            // panel when StartPreview's Controls.Clear has removed it.
            if (this.axSWFPlugin == null)
            {
                this.CreateSWF();
            }

            if (!this.panelPreview.Controls.Contains(this.axSWFPlugin))
            {
                this.panelPreview.Controls.Add(this.axSWFPlugin);
            }

            // Loads the movie into layer 0, the base layer of the Flash player.
            this.axSWFPlugin.LoadMovie(0, path);
        }

        /// <summary>
        /// Takes the Flash control from a new SWFForm. Clearing that form's controls detaches it,
        /// so it can be placed in the preview panel.
        /// </summary>
        private void CreateSWF()
        {
            priberel.Forms.SWFForm swfForm = new priberel.Forms.SWFForm();
            swfForm.Controls.Clear();
            this.axSWFPlugin = swfForm.FlashObject;
            this.axSWFPlugin.Dock = DockStyle.Fill;
        }

        #endregion

        #region PDF

        void PlayPDF(string path)
        {
        }


        void CreatePDFViewer()
        {
        }

        #endregion

        private void listViewMediaobjects_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stops any running playback before the dialog closes.
        /// </summary>
        private void DSMediaSelect_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.StopPreview();
        }

        private void listViewMediaobjects_MouseEnter(object sender, EventArgs e)
        {

        }

        private void listViewMediaobjects_MouseLeave(object sender, EventArgs e)
        {
            if (!this.createsPDFViewer)
            {
                this.StopPreview();
            }
        }

        /// <summary>
        /// CheckBox toggles Checked before raising Click, so the new state is stored. The selection
        /// and hover handlers read this setting.
        /// </summary>
        private void chkPreview_Click(object sender, EventArgs e)
        {
            Program.MySettings.MediaPreview = this.chkPreview.Checked;
        }

        /// <summary>
        /// Files chosen in the multi-select dialog go to the selected folder, and the user is asked
        /// before existing files are overwritten.
        /// </summary>
        private void btnAddMedia_Click(object sender, EventArgs e)
        {
            if (fileDialogMediaFiles.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                string[] filenames = this.fileDialogMediaFiles.FileNames;
                uint folderID = UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString());

                this.AddFilesToSelectedFolder(filenames, folderID, true);
            }
        }

        /// <summary>
        /// Opens the URL editor preset to RSS with empty fields. The list is reloaded only if the
        /// editor returns OK.
        /// </summary>
        private void btnAddUrl_Click(object sender, EventArgs e)
        {
            uint folderID = UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditURL editUrl = new DSEditURL(DSMediaType.RSS, "", "", db, folderID, this.currentUser.ID))
            {
                if (editUrl.ShowDialog(this) == DialogResult.OK)
                {
                    this.UpdateMediaObjectsList(folderID);
                }
            }
        }

        /// <summary>
        /// Opens the live-video editor with channel 0 and reloads the list only if it returns OK.
        /// </summary>
        private void btnAddLive_Click(object sender, EventArgs e)
        {
            uint folderID = UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditLiveVideo editLive = new DSEditLiveVideo(DSMediaType.Live, "", 0, db, folderID, this.currentUser.ID))
            {
                if (editLive.ShowDialog(this) == DialogResult.OK)
                {
                    this.UpdateMediaObjectsList(folderID);
                }
            }
        }

        private void btnAddText_Click(object sender, EventArgs e)
        {
            uint folderID = UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditText editText = new DSEditText("", "", db, folderID, this.currentUser.ID))
            {
                if (editText.ShowDialog(this) == DialogResult.OK)
                {
                    this.UpdateMediaObjectsList(folderID);
                }
            }
        }

        /// <summary>
        /// Creates a folder with the localized default name and keeps the current folder selected.
        /// </summary>
        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            AddNewFolder(SharedLibrary.Components.RM.GetString("NEW_FOLDER"), UInt32.Parse(this.treeViewFolders.SelectedNode.Tag.ToString()), false);
        }

        /// <summary>
        /// Keeps trying names while storage creation fails, adding _1, _2 and so on. For example,
        /// if "New" and "New_1" fail, "New_2" is used. The database row takes the final name.
        /// Rebuilding the tree clears the list, so a folder is reselected, which raises AfterSelect
        /// and refills it.
        /// </summary>
        private void AddNewFolder(string folderName, uint fatherId, bool selectNewFolder)
        {
            bool success = this.fileStorage.CreateFolder(folderName, fatherId); ;
            int count = 1;

            while (!success)
            {
                string newFolderName = folderName + "_" + count;
                success = this.fileStorage.CreateFolder(newFolderName, fatherId);

                if (success)
                {
                    folderName = newFolderName;
                    break;
                }

                count++;
            }

            uint newFolderId = db.InsertFolder(folderName, fatherId);
            this.FillFoldersTreeView();

            if (selectNewFolder)
                this.SelectFolderByTag(this.treeViewFolders.Nodes[0], newFolderId);
            else
                this.SelectFolderByTag(this.treeViewFolders.Nodes[0], fatherId);
        }

        /// <summary>
        /// Depth-first search that compares Tag strings. It checks the node itself, then each
        /// child, and then descends into that child before moving on.
        /// </summary>
        private void SelectFolderByTag(TreeNode treeNode, uint folderId)
        {
            if (treeNode.Tag.ToString() == folderId.ToString())
            {
                this.treeViewFolders.SelectedNode = treeNode;
                this.treeViewFolders.SelectedNode.Expand();
            }
            else
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    if (node.Tag.ToString() == folderId.ToString())
                    {
                        this.treeViewFolders.SelectedNode = node;
                        this.treeViewFolders.SelectedNode.Expand();
                        return;
                    }
                    this.SelectFolderByTag(node, folderId);
                }
            }
        }

        /// <summary>
        /// The target path uses the shared-folder form for shared storage and the backend path
        /// otherwise. Directories in the selection are skipped. DSFileTransfer does the copying,
        /// and the list reloads on OK.
        /// </summary>
        private void AddFilesToSelectedFolder(string[] filenames, uint folderID, bool askToOverwrite)
        {
            string folderDirectory = "";

            if (this.fileStorage is FileStorageShared)
                folderDirectory = db.BuildDirectoryPathSharedFolder("", folderID);
            else
                folderDirectory = db.BuildDirectoryPath("", folderID);

            List<FileInfo> fileInfoList = new List<FileInfo>();

            foreach (string file in filenames)
            {
                FileInfo fileInfo = new FileInfo(file);

                if (Directory.Exists(fileInfo.FullName))
                    continue;

                fileInfoList.Add(fileInfo);
            }

            using (DSFileTransfer fileTransfer = new DSFileTransfer(db, fileInfoList, folderDirectory, folderID, this.currentUser.ID, askToOverwrite))
            {
                if (fileTransfer.ShowDialog(this) == DialogResult.OK)
                {
                    this.UpdateMediaObjectsList(folderID);
                }
            }
        }


        #endregion
    }
}
