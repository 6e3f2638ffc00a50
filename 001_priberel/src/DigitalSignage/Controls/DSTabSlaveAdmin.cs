/*
 * Provides the admin tab for signage displays and the groups that hold them: a tree of groups and
 * displays, a property panel for the selected item, drag-and-drop to move items, and a context
 * menu that sends power and remote commands. Init picks a file store (shared folder or FTP) after
 * checking that it can be reached, and must run before UpdateContent, which fills the project list
 * and rebuilds the tree from the database. Selecting a node goes through SelectSlaveNode, which
 * shows group or display properties and loads the group's project. The loaded project is kept in
 * currentProjectProps and mirrored in Program.LastSignageProject, and is reused while the name
 * matches. Choosing a project for a group rebuilds the media fields of that group's displays and
 * can pass the project on to its sub-groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;
using priberel.Helper;
using SharedLibrary.Components;
using SharedLibrary.Helper;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Node kinds are told apart by ImageIndex: SlaveImageIndex.Group marks a group and the three
    /// slave values mark a display. Each node's Tag holds the database ID as text, which the
    /// handlers parse back with UInt32.Parse.
    /// </summary>
    public class DSTabSlaveAdmin : UserControl
    {
        #region Parameter

        /// <summary>
        /// Set when the import dialog returns OK and cleared by comboProjects_SelectedIndexChanged.
        /// While it is true, the next project selection is applied to the group even if the name is
        /// unchanged, so a re-imported file with the same name still rebuilds the media fields.
        /// </summary>
        private bool newProjectImported = false;

        /// <summary>
        /// Backend taken from Program in Init. Nearly every handler reads or writes through it, so
        /// the handlers assume Init has run.
        /// </summary>
        private DSBackend db;
        private DSOperator currentUser;
        private DSOperatorGroup currentUsersGroup;
        private DSSettings settings;
        /// <summary>
        /// Chosen in Init by settings.TransferMode: FileStorageShared for a shared folder,
        /// FileStorageFTP otherwise. It stays null if settings are missing or if Init returns early
        /// because the store cannot be reached.
        /// </summary>
        private IFileStorage fileStorage;

        /// <summary>
        /// True only after Init found a reachable store and a non-null backend, user and group.
        /// Init never sets it back to false.
        /// </summary>
        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }
        private bool initialized;
        /// <summary>
        /// Node picked up in ItemDrag. DragOver uses it to refuse drops into its own subtree, and
        /// DragDrop clears it after a drop.
        /// </summary>
        private TreeNode dragNode;
        /// <summary>
        /// Last node highlighted in DragOver. The selection, and the hide and show of the drag
        /// image around it, change only when the pointer moves onto a different node.
        /// </summary>
        private TreeNode tempDropNode;
        /// <summary>
        /// Auto-scroll timer for drags. It is enabled on DragEnter and disabled on DragLeave and
        /// after a drop; Init sets its interval and hooks timerDrag_Tick.
        /// </summary>
        private Timer timerDrag = new Timer();
        /// <summary>
        /// Records which control opened ctxMenuSlaves: true for the tree, false for the sub-item
        /// list. The remove handlers use it to delete by ID from the tree selection or by name from
        /// the list selection.
        /// </summary>
        private bool ctxMenuSlavesOpenedInTreeView = false;
        /// <summary>
        /// Project loaded for the shown group, usually the same object as
        /// Program.LastSignageProject. It is disposed before a different project is loaded.
        /// FillContextMenu builds its variable, macro, button and page items from it.
        /// </summary>
        private ProjectProperties currentProjectProps = null;
        /// <summary>
        /// Empty until Init finds a viewer executable. While it is empty, double-clicking a display
        /// does not launch a viewer.
        /// </summary>
        private string vncViewerPath = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer controls only. The control holds no data until Init and
        /// UpdateContent run.
        /// </summary>
        public DSTabSlaveAdmin()
        {
            InitializeComponent();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Connects the control to the database and the file store. When settings exist, the chosen
        /// transfer mode is probed first. If the probe fails, the user sees an error, the control
        /// is disabled, and the method returns before the drag timer and the viewer path are set
        /// up. Exceptions from the later steps are written to the program log.
        /// </summary>
        public void Init(DSOperator currentUser, DSOperatorGroup currentUsersGroup)
        {
            try
            {
                db = Program.DigitalSignageDBAdmin;
                this.currentUser = currentUser;
                this.currentUsersGroup = currentUsersGroup;
                this.settings = db.Settings;

                // With no settings, no file store is created, and Enabled and initialized keep
                // their current values.
                if (settings != null)
                {
                    if (settings.TransferMode == Database.TransferMode.SharedFolder)
                    {
                        bool pathAvailable = false;
                        // An exception from Directory.Exists, for example for a malformed path,
                        // counts the same as a missing folder.
                        try
                        {
                            if (Directory.Exists(settings.PathSharedFolder))
                            {
                                pathAvailable = true;
                            }
                        }
                        catch { }
                        if (!pathAvailable)
                        {
                            MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FOLDER"));
                            this.Enabled = false;
                            return;
                        }
                        fileStorage = new FileStorageShared();
                    }
                    else
                    {
                        bool ftpAvailable = false;
                        try
                        {
                            FTPSettings ftpSettings = settings.FTPSettings;
                            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + ftpSettings.Address);
                            ftpRequest.Credentials = new NetworkCredential(ftpSettings.User, ftpSettings.Password);
                            ftpRequest.Method = System.Net.WebRequestMethods.Ftp.ListDirectory;
                            ftpRequest.Proxy = WebRequest.DefaultWebProxy;
                            using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                            {
                                ftpAvailable = true;
                            }
                        }
                        catch { }
                        if (!ftpAvailable)
                        {
                            MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FTP"));
                            this.Enabled = false;
                            return;
                        }
                        fileStorage = new FileStorageFTP();
                    }
                    // Both store types get the same backend, and only after the probe for the
                    // chosen mode has passed.
                    fileStorage.Database = db;

                    // Enabled and initialized are set only when all three references are present;
                    // otherwise Enabled keeps its designer value.
                    if (db != null && currentUser != null && currentUsersGroup != null)
                    {
                        this.Enabled = initialized = true;
                    }
                }
                // While a drag is over the tree, each tick scrolls at most one row.
                timerDrag.Interval = 200;
                timerDrag.Tick += new EventHandler(timerDrag_Tick);

                // The first of three fixed install paths that exists is used. If none exists,
                // vncViewerPath stays empty.
                if (File.Exists(@"C:\Program Files\UltraVNC\vncviewer.exe"))
                {
                    vncViewerPath = @"C:\Program Files\UltraVNC\vncviewer.exe";
                }
                else if (File.Exists(@"C:\Progamme\UltraVNC\vncviewer.exe"))
                {
                    vncViewerPath = @"C:\Progamme\UltraVNC\vncviewer.exe";
                }
                else if (File.Exists(@"C:\Program Files (x86)\UltraVNC\vncviewer.exe"))
                {
                    vncViewerPath = @"C:\Program Files (x86)\UltraVNC\vncviewer.exe";
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog(ex + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Refreshes the project list and rebuilds the tree while trying to keep the current
        /// selection. The selected node's Tag gives the ID, and its ImageIndex tells a group from a
        /// display. With nothing selected, ID 0 makes UpdateSlavesList select the first root node.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public void UpdateContent()
        {
            try
            {
                // Resets the preview box to its default size. FillProjectDetails later resizes it
                // to the project's aspect ratio.
                pictureBoxProjectPreview.Size = new Size(170, 105);                
                FillProjectCombo();

                if (treeViewSlaveGroups.SelectedNode != null)
                {
                    UpdateSlavesList(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group);
                }
                else
                {
                    UpdateSlavesList(0, true);
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog(ex + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Fills comboProjects from the file store. In shared-folder mode the store is asked for
        /// names under settings.PathSharedFolder; in FTP mode it is asked with an empty path. The
        /// combo is cleared first, so it ends up empty when settings are null.
        /// </summary>
        private void FillProjectCombo()
        {
            comboProjects.Items.Clear();
            if (settings != null)
            {
                string[] fileNames = new String[0];
                if (settings.TransferMode == Database.TransferMode.SharedFolder)
                {
                    fileNames = fileStorage.GetProjectNames(settings.PathSharedFolder);
                }
                else
                {
                    fileNames = fileStorage.GetProjectNames("");
                }

                foreach (string projectName in fileNames)
                {
                    // A combo entry is the file name without its folder and ".tcpd". For example,
                    // "D:\Signage\Lobby.tcpd" becomes "Lobby.tcpd", then "Lobby". Replace removes
                    // ".tcpd" wherever it occurs in the name.
                    string name = Path.GetFileName(projectName);
                    name = name.Replace(".tcpd", "");
                    comboProjects.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// Auto-scrolls the tree while dragging. Within 30 pixels of the top edge the previous
        /// visible node is brought into view; within 30 pixels of the bottom edge the next one is.
        /// For example, with a tree 300 pixels high, y = 280 is past 270 and scrolls down one row
        /// per tick. Nothing happens when no node is under the pointer.
        /// </summary>
        private void timerDrag_Tick(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates; PointToClient makes it relative to this user
            // control.
            Point pt = PointToClient(MousePosition);

            TreeNode node = treeViewSlaveGroups.GetNodeAt(pt);
            if (node == null) return;

            // Scroll up
            if (pt.Y < 30)
            {
                if (node.PrevVisibleNode != null)
                {
                    // The drag image is hidden around EnsureVisible and Refresh so that the tree
                    // can scroll and repaint without the image being drawn into it. It is shown
                    // again afterwards. The same steps follow for scrolling down.
                    node = node.PrevVisibleNode;

                    // Hide the drag image
                    DragHelper.ImageList_DragShowNolock(false);

                    // Scroll the tree control
                    node.EnsureVisible();
                    treeViewSlaveGroups.Refresh();

                    // Show the drag image
                    DragHelper.ImageList_DragShowNolock(true);
                }
            }
            // Scroll down
            else if (pt.Y > treeViewSlaveGroups.Size.Height - 30)
            {
                if (node.NextVisibleNode != null)
                {
                    node = node.NextVisibleNode;

                    // Hide the drag image
                    DragHelper.ImageList_DragShowNolock(false);

                    // Scroll the tree control
                    node.EnsureVisible();
                    treeViewSlaveGroups.Refresh();

                    // Show the drag image
                    DragHelper.ImageList_DragShowNolock(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from db.SlaveGroupsAsTreeNodes and then reselects a node. ID 0
        /// picks the first root node. Any other ID is searched depth-first, matching groups or
        /// displays according to isGroup. An empty tree hides both property panels. If the ID is
        /// not found, no node is passed to SelectSlaveNode.
        /// </summary>
        private void UpdateSlavesList(UInt32 id, bool isGroup)
        {
            treeViewSlaveGroups.Nodes.Clear();
            foreach (TreeNode node in db.SlaveGroupsAsTreeNodes)
            {
                treeViewSlaveGroups.Nodes.Add(node);
            }

            if (treeViewSlaveGroups.Nodes.Count > 0)
            {
                if (id == 0)
                {
                    SelectSlaveNode(treeViewSlaveGroups.Nodes[0]);
                }
                else
                {
                    SelectSlaveNode(treeViewSlaveGroups.Nodes, id, isGroup);
                }
            }
            else
            {
                panelDisplayGroupProperties.Visible = panelDisplayProperties.Visible = false;
            }
            treeViewSlaveGroups.Refresh();
        }

        /// <summary>
        /// mark slave or group node as selected in TreeView
        /// </summary>
        /// <param name="node">mark this node as selected</param>
        private void SelectSlaveNode(TreeNode node)
        {
            // Pressing on the node that is already selected does not reselect it. Instead, the
            // else branch turns on label editing and starts renaming the node. Selecting a
            // different node shows its properties and, when the owning group changes, loads that
            // group's project.
            Cursor.Current = Cursors.WaitCursor;
            if (treeViewSlaveGroups.SelectedNode != node)
            {
                // refresh becomes true when the new node lies under a different group than the
                // current selection, or when nothing was selected. For a selected group, the new
                // node's parent is compared with it by Level and Index. For a selected display,
                // the two parents are compared by Index. A new node without a parent makes
                // node.Parent throw here, and the catch leaves refresh false.
                bool refresh = false;
                try
                {
                    if (node != null)
                    {
                        if (treeViewSlaveGroups.SelectedNode != null)
                        {
                            if (treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group)
                            {
                                if (treeViewSlaveGroups.SelectedNode.Level != node.Parent.Level ||
                                    treeViewSlaveGroups.SelectedNode.Index != node.Parent.Index)
                                {
                                    refresh = true;
                                }
                            }
                            else
                            {
                                if (treeViewSlaveGroups.SelectedNode.Parent.Index != node.Parent.Index)
                                {
                                    refresh = true;
                                }
                            }
                        }
                        else
                        {
                            refresh = true;
                        }
                    }
                }
                catch { }

                // The selection is set before the properties are shown. ShowSlaveGroupProperties
                // can raise comboProjects_SelectedIndexChanged, which reads the group ID from
                // treeViewSlaveGroups.SelectedNode.
                treeViewSlaveGroups.SelectedNode = node;
                if (treeViewSlaveGroups.SelectedNode != null)
                {
                    treeViewSlaveGroups.SelectedNode.Expand();
                    // Label editing stays off after a fresh selection, so a single press does not
                    // open the editor. Only a second press on the same node enables it.
                    treeViewSlaveGroups.LabelEdit = false;
                    UInt32 elementID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                    if (treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group)
                    {
                        ShowSlaveGroupProperties(elementID);
                    }
                    else
                    {
                        ShowSlaveProperties(elementID);
                    }
                }
                else
                {
                    panelDisplayProperties.Visible = panelDisplayGroupProperties.Visible = false;
                }

                // For a display, the group is found through DisplayGroupId. The project is reused
                // from Program.LastSignageProject when the names match. Otherwise the previous
                // currentProjectProps is disposed, and the project is loaded from the file store
                // and stored in both places. A group with no project leaves currentProjectProps as
                // it is, and errors are caught and ignored.
                if (refresh)
                {
                    try
                    {
                        UInt32 groupId = 0;
                        if (treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group)
                        {
                            groupId = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                        }
                        else
                        {
                            UInt32 displayid = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                            DSDisplay display = db.DisplayAt(displayid);
                            if (display != null)
                            {
                                groupId = display.DisplayGroupId;
                            }
                        }
                        DSSlaveGroup group = db.SlaveGroupAt(groupId);
                        if (group != null && group.ProjectName != "")
                        {
                            if (Program.LastSignageProject != null &&
                                Program.LastSignageProject.Name == group.ProjectName)
                            {
                                currentProjectProps = Program.LastSignageProject;
                            }
                            else
                            {
                                if (currentProjectProps != null)
                                {
                                    currentProjectProps.Dispose();
                                }
                                currentProjectProps = Program.LastSignageProject = fileStorage.LoadProjectProperties(settings.PathSharedFolder, group.ProjectName);
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                if (treeViewSlaveGroups.SelectedNode != null)
                {
                    treeViewSlaveGroups.LabelEdit = true;
                    treeViewSlaveGroups.SelectedNode.BeginEdit();
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// mark slave or group node as selected in TreeView
        /// </summary>
        /// <param name="treeNodeCollection">collection</param>
        /// <param name="id">id of group or slave</param>
        /// <param name="isGroup">groupname or slavename</param>
        private void SelectSlaveNode(TreeNodeCollection treeNodeCollection, UInt32 id, bool isGroup)
        {
            // Depth-first search. A group node matches when isGroup is true and its Tag equals the
            // ID; if it does not match, its children are searched. A display node matches when
            // isGroup is false. Tags are compared as strings, so "7" matches ID 7. The return
            // after a match leaves only the current level, and an enclosing loop goes on with
            // later siblings.
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.ImageIndex == (int)SlaveImageIndex.Group)
                {
                    if (isGroup && node.Tag.ToString() == id.ToString())
                    {
                        SelectSlaveNode(node);
                        return;
                    }
                    SelectSlaveNode(node.Nodes, id, isGroup);
                }
                else
                {
                    if (!isGroup && node.Tag.ToString() == id.ToString())
                    {
                        SelectSlaveNode(node);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// fill group properties
        /// </summary>
        /// <param name="groupId">group id</param>
        private void ShowSlaveGroupProperties(UInt32 groupId)
        {
            // Shows the group panel and fills it with the name, the project selection, one list
            // row for each direct sub-group, and then one row for each display of the group.
            // listViewSubSlaves_DoubleClick maps a row index to the tree child with the same
            // index, which finds the right node only when the tree lists children in this same
            // order.
            panelDisplayProperties.Visible = false;
            panelDisplayGroupProperties.Visible = true;

            // Group data comes from DisplayGroupAt. A null result leaves the panel visible with
            // its fields unchanged.
            DSSlaveGroup group = db.DisplayGroupAt(groupId);
            if (group != null)
            {
                txtSlaveGroupname.Text = group.Groupname;

                string projectName = "";
                int displayGroupResWidth = 0;
                int displayGroupResHeight = 0;
                projectName = group.ProjectName;
                displayGroupResWidth = group.ResolutionWidth;
                displayGroupResHeight = group.ResolutionHeight;

                // Setting SelectedItem raises comboProjects_SelectedIndexChanged whenever the
                // index changes, so that handler runs for the group shown here and acts on the new
                // selection.
                comboProjects.Enabled = btnImportProjectfile.Enabled = true;
                if (comboProjects.Items.Contains(projectName))
                {
                    comboProjects.SelectedItem = projectName;
                }
                else
                {
                    comboProjects.SelectedItem = null;
                }

                listViewSubSlaves.Items.Clear();
                
                List<DSSlaveGroup> subGroups = db.SubSlaveGroupsAt(group.ID);

                foreach (DSSlaveGroup subGroup in subGroups)
                {
                    // Each sub-group row shows the resolution values read from this group, not
                    // from the sub-group.
                    string[] displayGroupsString = { subGroup.Groupname, "Resolution: " + displayGroupResWidth + " x " + displayGroupResHeight + " Pixel" };
                    ListViewItem lvItem = new ListViewItem(displayGroupsString);
                    lvItem.ImageIndex = (int)SlaveImageIndex.Group;
                    listViewSubSlaves.Items.Add(lvItem);
                }

                // Connection states are refreshed in the database first, and the list is then read
                // again so that Connected reflects the refresh.
                List<DSDisplay> displays = db.DisplaysAt(group.ID);
                foreach (DSDisplay display in displays)
                {
                    db.UpdateConnectionState(display.ID);
                }
                displays = db.DisplaysAt(group.ID);

                foreach (DSDisplay display in displays)
                {
                    string connected = "no";
                    // A display that is not connected gets the warning icon, and a connected one
                    // gets the connected icon. SlaveDisconnected is not used in this list.
                    int imageIndex = (int)SlaveImageIndex.SlaveDisconnectedWithWarning;
                    if (display.Connected)
                    { 
                        connected = "yes";
                        imageIndex = (int)SlaveImageIndex.SlaveConnected;
                    }
                    string lastActivity = display.LastActivity.ToString();
                    string[] displayString = { display.DisplayName, "Connected: " + connected + ", last activity: " + lastActivity + ", IP Address: " + display.IPAddress };
                    ListViewItem lvItem = new ListViewItem(displayString);
                    lvItem.ImageIndex = imageIndex;
                    listViewSubSlaves.Items.Add(lvItem);
                }                
            }
        }

        /// <summary>
        /// fill display properties
        /// </summary>
        /// <param name="slaveId">display id</param>
        private void ShowSlaveProperties(UInt32 slaveId)
        {
            // Shows the display panel with name, IP, MAC and computer name, and lists the
            // display's media fields. Text fields get the Text icon and all other fields get the
            // Screenshot icon. The screenshot label and picture are hidden each time. If DisplayAt
            // returns null, the panel is shown with its previous contents.
            panelDisplayProperties.Visible = true;
            panelDisplayGroupProperties.Visible = false;

            DSDisplay display = db.DisplayAt(slaveId);
            if (display != null)
            {
                txtSlavename.Text = display.DisplayName;
                txtSlaveIP.Text = display.IPAddress;
                txtSlaveMAC.Text = display.MACAddress;
                txtSlaveComputername.Text = display.ComputerName;
                listViewMediaFields.Items.Clear();

                List<DSMediafield> mediafields = db.MediaFieldsBySlaveId(display.ID);
                foreach (DSMediafield field in mediafields)
                {
                    ListViewItem lvItem = new ListViewItem(field.Fieldname);
                    if (field.IsText)
                    {
                        lvItem.ImageIndex = (int)MediaFieldImageIndex.Text;
                    }
                    else
                    {
                        lvItem.ImageIndex = (int)MediaFieldImageIndex.Screenshot;
                    }
                    listViewMediaFields.Items.Add(lvItem);
                }

                labelScreenshot.Visible = pictureBoxScreenshot.Visible = false;
            }
        }

        /// <summary>
        /// Commits a rename typed in the tree. A null label means the edit ended without a change,
        /// and nothing happens. An empty label is refused and editing restarts. Otherwise the name
        /// is written to the group or display record according to the node's icon. On success the
        /// tree is rebuilt with the same node selected; on failure the error is shown, the old text
        /// is kept and editing restarts.
        /// </summary>
        private void treeViewSlaveGroups_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    // EndEdit(false) closes the in-place editor and keeps the typed text, before
                    // the tree may be rebuilt below.
                    e.Node.EndEdit(false);
                    bool dbResult = false;
                    // A node whose icon is neither Group nor one of the three display icons leaves
                    // dbResult false and takes the error path.
                    if (e.Node.ImageIndex == (int)SlaveImageIndex.Group)
                    {
                        dbResult = db.UpdateSlaveGroupName(UInt32.Parse(e.Node.Tag.ToString()), e.Label);
                    }
                    else if (e.Node.ImageIndex == (int)SlaveImageIndex.SlaveDisconnected ||
                        e.Node.ImageIndex == (int)SlaveImageIndex.SlaveConnected ||
                        e.Node.ImageIndex == (int)SlaveImageIndex.SlaveDisconnectedWithWarning)
                    {
                        dbResult = db.UpdateDisplay(UInt32.Parse(e.Node.Tag.ToString()), e.Label);
                    }

                    if (dbResult)
                    {
                        UpdateSlavesList(UInt32.Parse(e.Node.Tag.ToString()), e.Node.ImageIndex == (int)SlaveImageIndex.Group);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_NAME"));
                        e.CancelEdit = true;
                        e.Node.BeginEdit();
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    MessageBox.Show("Ungültige Benennung.\nDer Name darf nicht leer sein!");
                    e.Node.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Selection follows any mouse button press, right clicks included, so the context menu
        /// opens for the node under the pointer. A press on empty space passes null, which clears
        /// the selection and hides both panels.
        /// </summary>
        private void treeViewSlaveGroups_MouseDown(object sender, MouseEventArgs e)
        {
            SelectSlaveNode(treeViewSlaveGroups.GetNodeAt(e.Location));
        }

        /// <summary>
        /// Starts dragging a node. It selects the node, draws a drag image of its icon and text,
        /// and hands the image to the ImageList drag functions. DoDragDrop blocks until the drop or
        /// cancel, and only then is the drag image ended and the Graphics disposed.
        /// </summary>
        private void treeViewSlaveGroups_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Get drag node and select this node
            dragNode = (TreeNode)e.Item;
            treeViewSlaveGroups.SelectedNode = dragNode;

            // Create a drag image
            imageListDrag.Images.Clear();
            // The image is as wide as the node's text bounds plus one indent. This leaves room for
            // the icon drawn at x = 0 before the text at x = Indent.
            imageListDrag.ImageSize = new Size(dragNode.Bounds.Size.Width + treeViewSlaveGroups.Indent, dragNode.Bounds.Height);
            int width = dragNode.Bounds.Width + treeViewSlaveGroups.Indent;
            Rectangle rec = dragNode.Bounds;

            // The bitmap itself is passed as the drag data. DragDrop works from dragNode and does
            // not read it.
            using (Bitmap b = new Bitmap(width, rec.Height))
            {
                Graphics g = Graphics.FromImage(b);
                g.DrawImage(imageListTreeView.Images[dragNode.ImageIndex], 0, 0);
                g.DrawString(dragNode.Text, treeViewSlaveGroups.Font, new SolidBrush(treeViewSlaveGroups.ForeColor), treeViewSlaveGroups.Indent, 1);

                imageListDrag.Images.Add(b);

                // Get mouse position in client coordinates
                Point p = treeViewSlaveGroups.PointToClient(MousePosition);

                // Compute delta between mouse position and node bounds
                int dx = p.X + treeViewSlaveGroups.Indent - dragNode.Bounds.Left;
                // dx and dy set the hotspot, that is, where the pointer sits inside the drag
                // image. Because the image starts one indent left of the node's bounds, Indent is
                // added to x. For example, bounds Left 40 and Top 60, Indent 19 and the pointer at
                // (50, 65) give dx = 50 + 19 - 40 = 29 and dy = 5.
                int dy = p.Y - dragNode.Bounds.Top;

                // Begin dragging image
                if (DragHelper.ImageList_BeginDrag(imageListDrag.Handle, 0, dx, dy))
                {
                    // Begin dragging
                    treeViewSlaveGroups.DoDragDrop(b, DragDropEffects.Move);

                    // End dragging image
                    DragHelper.ImageList_EndDrag();
                }

                g.Dispose();
            }
        }

        /// <summary>
        /// Entering the tree shows the drag image and starts the auto-scroll timer. e.X and e.Y are
        /// screen coordinates, and the tree's Left and Top, its position inside its parent, are
        /// subtracted from them.
        /// </summary>
        private void treeViewSlaveGroups_DragEnter(object sender, DragEventArgs e)
        {
            DragHelper.ImageList_DragEnter(treeViewSlaveGroups.Handle, e.X - treeViewSlaveGroups.Left, e.Y - treeViewSlaveGroups.Top);
            timerDrag.Enabled = true;
        }

        /// <summary>
        /// Handles a drop. WinForms raises DragDrop only when the last DragOver allowed an effect,
        /// so the target is a non-display node that is not inside the dragged node. A dragged group
        /// is moved under the target and, if it had no project, takes the target's project. A
        /// dragged display is moved into the target group, and its media fields are rebuilt from
        /// that group's project. Each successful move rebuilds the tree with the moved item
        /// selected.
        /// </summary>
        private void treeViewSlaveGroups_DragDrop(object sender, DragEventArgs e)
        {
            // Unlock updates
            DragHelper.ImageList_DragLeave(treeViewSlaveGroups.Handle);

            TreeNode dropNode = treeViewSlaveGroups.GetNodeAt(treeViewSlaveGroups.PointToClient(new Point(e.X, e.Y)));
            if (dragNode != null && dragNode != dropNode)
            {
                UInt32 dropNodeID = UInt32.Parse(dropNode.Tag.ToString());
                UInt32 dragNodeID = UInt32.Parse(dragNode.Tag.ToString());
                if (dragNode.ImageIndex == (int)SlaveImageIndex.Group)
                {
                    if (db.UpdateSlaveGroup(dragNodeID, dropNodeID))
                    {
                        DSSlaveGroup dropGroup = db.SlaveGroupAt(dropNodeID);
                        DSSlaveGroup dragGroup = db.SlaveGroupAt(dragNodeID);
                        if (dragGroup.ProjectName == "" && dropGroup.ProjectName != "")
                        {
                            db.UpdateSlaveGroupProject(dragNodeID, dropGroup.ProjectName);
                        }
                        UpdateSlavesList(dragNodeID, true);
                    }
                }
                else if (dragNode.ImageIndex == (int)SlaveImageIndex.SlaveDisconnected ||
                    dragNode.ImageIndex == (int)SlaveImageIndex.SlaveConnected ||
                    dragNode.ImageIndex == (int)SlaveImageIndex.SlaveDisconnectedWithWarning)
                {
                    if (db.UpdateDisplay(dragNodeID, dropNodeID))
                    {
                        // The old media fields belong to the previous group's project, so they are
                        // deleted before InsertMediafields adds the fields of the target group's
                        // project.
                        db.DeleteMediaFieldsBySlaveId(dragNodeID);
                        InsertMediafields(dropNodeID, dragNodeID);
                        UpdateSlavesList(dragNodeID, false);
                    }
                }
                // Clearing dragNode ends the drag state. The scroll timer is stopped here as well
                // as in DragLeave.
                dragNode = null;
                timerDrag.Enabled = false;
            }
        }

        /// <summary>
        /// Leaving the tree hides the drag image and stops auto-scrolling. dragNode is kept, so
        /// re-entering the tree continues the same drag.
        /// </summary>
        private void treeViewSlaveGroups_DragLeave(object sender, EventArgs e)
        {
            DragHelper.ImageList_DragLeave(treeViewSlaveGroups.Handle);
            timerDrag.Enabled = false;
        }

        /// <summary>
        /// Runs repeatedly while dragging over the tree. It moves the drag image, then allows Move
        /// only over a node that carries none of the three display icons. The hovered node is
        /// highlighted by assigning SelectedNode directly, so the property panels do not change
        /// during the drag. Move is withdrawn again when the dragged node is an ancestor of the
        /// target, which would put a group inside itself.
        /// </summary>
        private void treeViewSlaveGroups_DragOver(object sender, DragEventArgs e)
        {
            // Compute drag position and move image
            Point formP = treeViewSlaveGroups.PointToClient(new Point(e.X, e.Y));
            DragHelper.ImageList_DragMove(formP.X, formP.Y);

            // Get drop node
            TreeNode dropNode = treeViewSlaveGroups.GetNodeAt(treeViewSlaveGroups.PointToClient(new Point(e.X, e.Y)));
            if (dropNode == null ||
                dropNode.ImageIndex == (int)SlaveImageIndex.SlaveDisconnected ||
                dropNode.ImageIndex == (int)SlaveImageIndex.SlaveConnected ||
                dropNode.ImageIndex == (int)SlaveImageIndex.SlaveDisconnectedWithWarning)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;

                if (tempDropNode != dropNode)
                {
                    DragHelper.ImageList_DragShowNolock(false);
                    treeViewSlaveGroups.SelectedNode = dropNode;
                    DragHelper.ImageList_DragShowNolock(true);
                    tempDropNode = dropNode;
                }

                // Avoid that drop node is a child of drag node
                TreeNode node = dropNode;
                // Walks from the target up to the root; if any ancestor is dragNode, the drop is
                // refused. Dropping onto dragNode itself is still allowed here and is ignored in
                // DragDrop.
                while (node.Parent != null)
                {
                    if (node.Parent == dragNode) e.Effect = DragDropEffects.None;
                    node = node.Parent;
                }
            }
        }

        /// <summary>
        /// For Move, the tree's own default cursor replaces the system drag cursor. For any other
        /// effect, the default drag cursors are used again.
        /// </summary>
        private void treeViewSlaveGroups_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                e.UseDefaultCursors = false;
                treeViewSlaveGroups.Cursor = Cursors.Default;
            }
            else e.UseDefaultCursors = true;
        }

        private void listViewSubSlaves_MouseDown(object sender, MouseEventArgs e)
        {
            ListViewItem lvItem = listViewSubSlaves.GetItemAt(e.X, e.Y);
        }

        /// <summary>
        /// Double-clicking a single selected row selects the child of the selected tree node at the
        /// same index. ShowSlaveGroupProperties explains the order that both lists must share.
        /// </summary>
        private void listViewSubSlaves_DoubleClick(object sender, EventArgs e)
        {
            if (listViewSubSlaves.SelectedItems.Count == 1)
            {
                ListViewItem lvItem = listViewSubSlaves.SelectedItems[0];
                if (treeViewSlaveGroups.SelectedNode != null)
                {
                    SelectSlaveNode(treeViewSlaveGroups.SelectedNode.Nodes[lvItem.Index]);
                }
            }
        }

        /// <summary>
        /// Group name when the text box got focus. It is used on leave to detect a change and to
        /// restore an emptied box.
        /// </summary>
        private string slaveGroupnameBefore = "";
        private void txtSlaveGroupname_Enter(object sender, EventArgs e)
        {
            slaveGroupnameBefore = txtSlaveGroupname.Text;
        }

        /// <summary>
        /// On focus loss, an empty name is replaced by the previous one and an unchanged name does
        /// nothing. A changed name is written for the selected tree node and the tree is rebuilt.
        /// If the database refuses the name, the error is shown and the text is selected so the
        /// user can correct it.
        /// </summary>
        private void txtSlaveGroupname_Leave(object sender, EventArgs e)
        {
            if (txtSlaveGroupname.Text != null && txtSlaveGroupname.Text.Length > 0)
            {
                if (slaveGroupnameBefore != txtSlaveGroupname.Text)
                {
                    if (db.UpdateSlaveGroupName(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), txtSlaveGroupname.Text))
                    {
                        UpdateSlavesList(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), true);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_NAME"));
                        txtSlaveGroupname.SelectAll();
                    }
                }
            }
            else
            {
                txtSlaveGroupname.Text = slaveGroupnameBefore;
            }
        }

        /// <summary>
        /// Shows only the static menu items that fit what was clicked, then rebuilds the dynamic
        /// command items. From the tree: with no selection only Add group; on a group Add group,
        /// Add display and Remove group; on a display only Remove display. From the list: with no
        /// row selected Add group and Add display; on a group row Remove group; on a display row
        /// Remove display.
        /// </summary>
        private void ctxMenuSlaves_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip ctxMenu = (ContextMenuStrip)sender;
            if (ctxMenu.SourceControl == treeViewSlaveGroups)
            {
                ctxMenuSlavesOpenedInTreeView = true;
                btnSlaveGroupAdd.Visible = treeViewSlaveGroups.SelectedNode == null;
                btnSlaveAdd.Visible = btnSlaveRemove.Visible = btnSlaveGroupRemove.Visible = false;
                if (treeViewSlaveGroups.SelectedNode != null)
                {
                    btnSlaveGroupRemove.Visible = btnSlaveAdd.Visible = btnSlaveGroupAdd.Visible = treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group;
                    btnSlaveRemove.Visible = !(treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group);
                }
            }
            else if (ctxMenu.SourceControl == listViewSubSlaves)
            {
                ctxMenuSlavesOpenedInTreeView = false;
                btnSlaveGroupAdd.Visible = listViewSubSlaves.SelectedItems.Count == 0;
                btnSlaveAdd.Visible = btnSlaveRemove.Visible = btnSlaveGroupRemove.Visible = false;
                if (listViewSubSlaves.SelectedItems.Count > 0)
                {
                    btnSlaveGroupRemove.Visible = listViewSubSlaves.SelectedItems[0].ImageIndex == (int)SlaveImageIndex.Group;
                    btnSlaveRemove.Visible = !(listViewSubSlaves.SelectedItems[0].ImageIndex == (int)SlaveImageIndex.Group);
                }
                else
                {
                    btnSlaveAdd.Visible = btnSlaveGroupAdd.Visible = true;
                }
            }
            // The dynamic commands always follow the tree selection, even when the menu was opened
            // from the list.
            FillContextMenu();
        }

        /// <summary>
        /// Removes the items added on the previous opening, which are named "temp" plus a counter.
        /// Then, when the tree selection is a display or a group with children, it adds command
        /// items above the static ones. Each item's Tag is "kind#nodeTag#command", with a fourth
        /// "#value" part for macros, buttons and page jumps, for example "group#12#JumpToPage#2".
        /// contextMenuItem_Click parses the Tag back.
        /// </summary>
        private void FillContextMenu()
        {
            List<ToolStripItem> itemsToRemove = new List<ToolStripItem>();

            // Items are collected first and removed after the scan, because a collection must not
            // change while foreach walks it.
            foreach (ToolStripItem item in ctxMenuSlaves.Items)
            {
                if (item.Name.StartsWith("temp"))
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (ToolStripItem item in itemsToRemove)
            {
                ctxMenuSlaves.Items.Remove(item);
            }

            // Every item is inserted at index 0, so the last one inserted ends up on top. The
            // loops therefore run backwards, which leaves pages, buttons and macros in ascending
            // order. The finished menu reads from top to bottom: page jumps, buttons, macros,
            // variable change, then Wakeup, Restart and Shutdown, then the static items.
            if (treeViewSlaveGroups.SelectedNode != null &&
                        (
                         treeViewSlaveGroups.SelectedNode.ImageIndex != (int)SlaveImageIndex.Group ||
                         treeViewSlaveGroups.SelectedNode.Nodes.Count > 0
                        )
                )
            {
                // Counter appended to "temp" so that each dynamic item gets its own name.
                int i = 0;

                string typeStr = "";
                if (treeViewSlaveGroups.SelectedNode.ImageIndex == (int)SlaveImageIndex.Group)
                {
                    typeStr = "group";
                }
                else
                {
                    typeStr = "slave";
                }

                // The menu text ends in "all displays in group <name>" for a group and in
                // "display" for a display, as in "Restart display".
                string contextMenuSuffix = "";
                if (typeStr == "group")
                {
                    contextMenuSuffix = contextMenuSuffix + "all displays in group " + treeViewSlaveGroups.SelectedNode.Text;
                }
                else
                {
                    contextMenuSuffix = contextMenuSuffix + "display";
                }

                #region Section: Wakeup, Shutdown, Restart

                ToolStripItem tsi2 = new ToolStripSeparator();
                tsi2.Name = "temp" + i++;
                ctxMenuSlaves.Items.Insert(0, tsi2);

                ToolStripItem tsSlave = new ToolStripMenuItem("Shutdown " + contextMenuSuffix);
                tsSlave.Name = "temp" + i++;
                tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.Shutdown;
                tsSlave.Click += new EventHandler(contextMenuItem_Click);
                ctxMenuSlaves.Items.Insert(0, tsSlave);

                tsSlave = new ToolStripMenuItem("Restart " + contextMenuSuffix);
                tsSlave.Name = "temp" + i++;
                tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.Restart;
                tsSlave.Click += new EventHandler(contextMenuItem_Click);
                ctxMenuSlaves.Items.Insert(0, tsSlave);

                tsSlave = new ToolStripMenuItem("Wakeup " + contextMenuSuffix);
                tsSlave.Name = "temp" + i++;
                tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.Wakeup;
                tsSlave.Click += new EventHandler(contextMenuItem_Click);
                ctxMenuSlaves.Items.Insert(0, tsSlave);

                #endregion

                // add variables
                if (currentProjectProps != null)
                {
                    if (currentProjectProps.SystemVariables.Count > 0)
                    {
                        tsi2 = new ToolStripSeparator();
                        tsi2.Name = "temp" + i++;
                        ctxMenuSlaves.Items.Insert(0, tsi2);

                        // This Tag has no value part. contextMenuItem_Click appends the variable
                        // name and value chosen in a dialog.
                        tsSlave = new ToolStripMenuItem("Change a Variable Value ...");
                        tsSlave.Name = "temp" + i++;
                        tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.ChangeVariable;
                        tsSlave.Click += new EventHandler(contextMenuItem_Click);
                        ctxMenuSlaves.Items.Insert(0, tsSlave);
                    }

                    bool tsiAdded = false;
                    if (currentProjectProps.MacroFunctions.Count > 0)
                    {
                        // Only macros with a RemoteIndex above 0 get an item, and that RemoteIndex
                        // is the value sent. The separator is added once, before the first such
                        // macro.
                        for (int index = currentProjectProps.MacroFunctions.Count - 1; index >= 0; index--)
                        {
                            MacroFunction function = currentProjectProps.MacroFunctions[index];
                            if (function.RemoteIndex > 0)
                            {
                                if (!tsiAdded)
                                {
                                    tsi2 = new ToolStripSeparator();
                                    tsi2.Name = "temp" + i++;
                                    ctxMenuSlaves.Items.Insert(0, tsi2);
                                    tsiAdded = true;
                                }
                                tsSlave = new ToolStripMenuItem("Execute macro " + function.Name);
                                tsSlave.Name = "temp" + i++;
                                tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.ExecuteMacro + "#" + function.RemoteIndex;
                                tsSlave.Click += new EventHandler(contextMenuItem_Click);
                                ctxMenuSlaves.Items.Insert(0, tsSlave);
                            }
                        }
                    }

                    #region Section: Page controls
                    bool controlsTsiAdded = false;
                    // Button and page-jump items are added only for projects with more than one
                    // page. A button qualifies when it is a ControlPropertiesButton with a
                    // non-zero RemoteIndex.
                    if (currentProjectProps.Pages.Count > 1)
                    {
                        // add page control buttons
                        for (int pageIndex = currentProjectProps.Pages.Count - 1; pageIndex >= 0; pageIndex--)
                        {
                            for (int controlIndex = currentProjectProps.Pages[pageIndex].Controls.Count - 1; controlIndex >= 0; controlIndex--)
                            {
                                ControlProperties control = currentProjectProps.Pages[pageIndex].Controls[controlIndex];
                                if (control is ControlPropertiesButton)
                                {
                                    if (control.RemoteIndex != 0)
                                    {
                                        if (!controlsTsiAdded)
                                        {
                                            tsi2 = new ToolStripSeparator();
                                            tsi2.Name = "temp" + i++;
                                            ctxMenuSlaves.Items.Insert(0, tsi2);
                                            controlsTsiAdded = true;
                                        }
                                        tsSlave = new ToolStripMenuItem("Execute button " + control.Name);
                                        tsSlave.Name = "temp" + i++;
                                        tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.ExecuteButton + "#" + control.RemoteIndex;
                                        tsSlave.Click += new EventHandler(contextMenuItem_Click);
                                        ctxMenuSlaves.Items.Insert(0, tsSlave);
                                    }
                                }
                            }
                        }

                        // add page jump commands
                        if (currentProjectProps.Pages.Count > 1)
                        {
                            tsi2 = new ToolStripSeparator();
                            tsi2.Name = "temp" + i++;
                            ctxMenuSlaves.Items.Insert(0, tsi2);
                        }
                        for (int pageIndex = currentProjectProps.Pages.Count - 1; pageIndex >= 0; pageIndex--)
                        {
                            PageProperties page = currentProjectProps.Pages[pageIndex];

                            tsSlave = new ToolStripMenuItem("Page jump to " + page.Name);
                            tsSlave.Name = "temp" + i++;
                            // The value is the page's position in Pages, counted from 0.
                            tsSlave.Tag = typeStr + "#" + treeViewSlaveGroups.SelectedNode.Tag + "#" + RemoteCommandType.JumpToPage + "#" + pageIndex;
                            tsSlave.Click += new EventHandler(contextMenuItem_Click);
                            ctxMenuSlaves.Items.Insert(0, tsSlave);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Carries out a dynamic menu command. The Tag parts give the target kind, the node ID, the
        /// command and an optional value. Variable changes ask for a name and a value first and
        /// stop on cancel. Power commands ask for confirmation. For a group, the command is applied
        /// to the displays found below the selected tree node, including those in sub-groups. Any
        /// exception ends the handler without a message.
        /// </summary>
        private void contextMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripItem tsi = (ToolStripItem)sender;
                // Split example: "slave#7#ExecuteMacro#3" gives kind "slave", ID 7, command
                // ExecuteMacro and value "3". Without a fourth part, the value stays empty.
                string[] tags = tsi.Tag.ToString().Split('#');
                UInt32 id = UInt32.Parse(tags[1]);
                string typeStr = tags[2];
                string contextValue = "";
                if (tags.Length > 3)
                {
                    contextValue = tags[3];
                }

                // Enum.Parse turns the command name written by FillContextMenu back into the enum
                // value.
                RemoteCommandType type = (RemoteCommandType)Enum.Parse(typeof(RemoteCommandType), typeStr);
                if (type == RemoteCommandType.ChangeVariable)
                {
                    List<string> variableNames = new List<string>();
                    foreach (SystemVariable variable in currentProjectProps.SystemVariables)
                    {
                        variableNames.Add(variable.Name);
                    }
                    using (NewVariableValue dlg = new NewVariableValue(variableNames))
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // The value becomes "name#value". contextValue is empty before this
                            // because ChangeVariable items carry no fourth Tag part.
                            contextValue = contextValue + dlg.VariableName + "#" + dlg.VariableValue;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // Wakeup, Restart and Shutdown need a Yes in the confirmation box, whose title
                // names the chosen action, with the wakeup text as the starting value. Every other
                // command starts without asking.
                bool start = true;
                if (type == RemoteCommandType.Wakeup ||
                    type == RemoteCommandType.Shutdown ||
                    type == RemoteCommandType.Restart)
                {
                    string title = RM.GetString("QUESTION_WAKEUP");
                    if (type == RemoteCommandType.Restart)
                    {
                        title = RM.GetString("QUESTION_RESTART");
                    }
                    else if (type == RemoteCommandType.Shutdown)
                    {
                        title = RM.GetString("QUESTION_SHUTDOWN");
                    }
                    if (MessageBox.Show(RM.GetString("QUESTION_SURE"), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        start = false;
                    }
                }

                if (start)
                {
                    if (tags[0] == "group")
                    {
                        // The display IDs come from the selected tree node's subtree, not from the
                        // ID in the Tag.
                        List<UInt32> selectedIDs = SelectAllSubNodes(treeViewSlaveGroups.SelectedNode);

                        // Project of the group the command was started on. Remote commands are
                        // queued only for displays whose own group shows the same project, since
                        // macro, button and page values were taken from that project.
                        string rootProjectname = db.SlaveGroupAt(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString())).ProjectName;

                        foreach (UInt32 selectedId in selectedIDs)
                        {
                            DSDisplay display = db.DisplayAt(selectedId);

                            if (type == RemoteCommandType.Wakeup)
                            {
                                // Waking a display needs a MAC address; displays without one are
                                // skipped.
                                if (display != null && display.MACAddress != "")
                                {
                                    MagicPacket mp = new MagicPacket(display.MACAddress);
                                    mp.WakeUp();
                                }
                            }
                            else if (type == RemoteCommandType.Shutdown)
                            {
                                // Runs the Windows shutdown tool against the remote computer: /s
                                // shuts it down (/r below restarts it), /m \\name picks the
                                // machine, /t 0 removes the delay and /f forces applications to
                                // close. A display whose computer name is empty or fails
                                // IsSafeCommandArgument is skipped.
                                if (display != null && display.ComputerName != "" && IsSafeCommandArgument(display.ComputerName))
                                {
                                    string param = @"/s /m \\" + display.ComputerName + @" /t 0 /f";
                                    System.Diagnostics.Process.Start("shutdown", param);
                                }
                            }
                            else if (type == RemoteCommandType.Restart)
                            {
                                if (display != null && display.ComputerName != "" && IsSafeCommandArgument(display.ComputerName))
                                {
                                    string param = @"/r /m \\" + display.ComputerName + @" /t 0 /f";
                                    System.Diagnostics.Process.Start("shutdown", param);
                                }
                            }
                            else if (db.DisplayGroupAt(display.DisplayGroupId).ProjectName == rootProjectname)
                            {
                                db.InsertRemoteCommand(selectedId, type, contextValue);
                            }
                        }
                    }
                    else if (tags[0] == "slave")
                    {
                        // For a single display, the same power actions apply to the ID from the
                        // Tag. Every other command is queued for it without a project check.
                        if (type == RemoteCommandType.Wakeup)
                        {
                            DSDisplay display = db.DisplayAt(id);
                            if (display != null && display.MACAddress != "")
                            {
                                MagicPacket mp = new MagicPacket(display.MACAddress);
                                mp.WakeUp();
                            }
                        }
                        else if (type == RemoteCommandType.Shutdown)
                        {
                            DSDisplay display = db.DisplayAt(id);
                            if (display != null && display.ComputerName != "" && IsSafeCommandArgument(display.ComputerName))
                            {
                                string param = @"/s /m \\" + display.ComputerName + @" /t 0 /f";
                                System.Diagnostics.Process.Start("shutdown", param);
                            }
                        }
                        else if (type == RemoteCommandType.Restart)
                        {
                            DSDisplay display = db.DisplayAt(id);
                            if (display != null && display.ComputerName != "" && IsSafeCommandArgument(display.ComputerName))
                            {
                                string param = @"/r /m \\" + display.ComputerName + @" /t 0 /f";
                                System.Diagnostics.Process.Start("shutdown", param);
                            }
                        }
                        else
                        {
                            db.InsertRemoteCommand(id, type, contextValue);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collects the IDs of all display nodes below a node, depth-first and in tree order. Group
        /// nodes add nothing themselves, but their children are visited. For example, a group
        /// holding display 5 and then sub-group B with displays 7 and 8 yields [5, 7, 8].
        /// </summary>
        private List<UInt32> SelectAllSubNodes(TreeNode node)
        {
            List<UInt32> result = new List<uint>();

            foreach (TreeNode child in node.Nodes)
            {
                if (child.ImageIndex != (int)SlaveImageIndex.Group)
                {
                    result.Add(UInt32.Parse(child.Tag.ToString()));
                }
                if (child.Nodes.Count > 0)
                {
                    result.AddRange(SelectAllSubNodes(child));
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts a string only if it is non-null and contains no space, tab, carriage return,
        /// line feed or double quote, so that it stays one argument on a command line. "PC-LOBBY"
        /// passes and "PC LOBBY" does not; an empty string passes.
        /// </summary>
        private static bool IsSafeCommandArgument(string value)
        {
            return value != null && value.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '"' }) < 0;
        }

        /// <summary>
        /// Adds a display with the localized default name to the group selected in the tree,
        /// creates its media fields from that group's project and selects the new display. An ID of
        /// 0 from InsertDisplay is treated as failure and changes nothing.
        /// </summary>
        private void btnSlaveAdd_Click(object sender, EventArgs e)
        {
            UInt32 slavegroupID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
            UInt32 newId = db.InsertDisplay(RM.GetString("NEW_DISPLAY"), slavegroupID);
            if (newId > 0)
            {
                InsertMediafields(slavegroupID, newId);
                UpdateSlavesList(newId, false);
            }
        }

        /// <summary>
        /// Creates media fields for one display from its group's project. Every control with a
        /// RemoteIndex above 0, on any page, becomes a field: Media controls as non-text fields and
        /// Textfield controls as text fields; other control types are skipped. The project is
        /// reused when the cached name matches and is otherwise loaded, replacing and disposing
        /// currentProjectProps. Fields are only added here; callers that rebuild them delete the
        /// old ones first.
        /// </summary>
        private void InsertMediafields(UInt32 slaveGroupId, UInt32 slaveId)
        {
            DSSlaveGroup group = db.DisplayGroupAt(slaveGroupId);
            if (Program.LastSignageProject != null &&
                Program.LastSignageProject.Name == group.ProjectName)
            {
                currentProjectProps = Program.LastSignageProject;
            }
            else
            {
                if (currentProjectProps != null)
                {
                    currentProjectProps.Dispose();
                }
                currentProjectProps = Program.LastSignageProject = fileStorage.LoadProjectProperties(settings.PathSharedFolder, group.ProjectName);
            }

            if (currentProjectProps != null)
            {
                foreach (PageProperties page in currentProjectProps.Pages)
                {
                    foreach (ControlProperties control in page.Controls)
                    {
                        // Only remotely addressable controls become media fields, and only of the
                        // types Media and Textfield.
                        if (control.RemoteIndex > 0)
                        {
                            if (control.ObjectType == ObjectType.Media)
                            {
                                db.InsertMediafield(control.Name, false, slaveId);
                            }
                            else if (control.ObjectType == ObjectType.Textfield)
                            {
                                db.InsertMediafield(control.Name, true, slaveId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a display after confirmation. When the menu was opened from the tree, the
        /// selected display is deleted by ID. When it was opened from the list, the selected row is
        /// deleted by name within the selected group, and only if it is a display row. The tree is
        /// then rebuilt with the next sibling selected, or else the previous sibling, else the
        /// parent, else the first root.
        /// </summary>
        private void btnSlaveRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_SLAVE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (ctxMenuSlavesOpenedInTreeView)
                {
                    db.DeleteDisplay(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()));
                }
                else
                {
                    UInt32 groupID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                    ListViewItem lvItem = listViewSubSlaves.SelectedItems[0];
                    if (lvItem.ImageIndex == (int)SlaveImageIndex.SlaveDisconnected ||
                        lvItem.ImageIndex == (int)SlaveImageIndex.SlaveConnected ||
                        lvItem.ImageIndex == (int)SlaveImageIndex.SlaveDisconnectedWithWarning)
                    {
                        db.DeleteDisplay(groupID, lvItem.Text);
                    }
                }
                // The tree has not been rebuilt yet, so the selected node and its neighbours can
                // still be used to choose what to select next.
                TreeNode selected = treeViewSlaveGroups.SelectedNode.NextNode;
                if (selected == null)
                {
                    selected = treeViewSlaveGroups.SelectedNode.PrevNode;
                }
                if (selected == null)
                {
                    selected = treeViewSlaveGroups.SelectedNode.Parent;
                }
                if (selected != null)
                {
                    UpdateSlavesList(UInt32.Parse(selected.Tag.ToString()), selected.ImageIndex == (int)SlaveImageIndex.Group);
                }
                else
                {
                    UpdateSlavesList(0, true);
                }
            }
        }

        /// <summary>
        /// Creates a group under the selected node, or with parent ID 0 when nothing is selected,
        /// and selects it. A new sub-group takes over its parent's project. An ID of 0 from
        /// InsertSlaveGroup changes nothing.
        /// </summary>
        private void btnSlaveGroupAdd_Click(object sender, EventArgs e)
        {
            UInt32 selectedId = 0;
            if (treeViewSlaveGroups.SelectedNode != null)
            {
                selectedId = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
            }
            UInt32 newId = db.InsertSlaveGroup(RM.GetString("NEW_DISPLAYGROUP"), selectedId);
            if (newId > 0)
            {
                if (selectedId != 0)
                {
                    DSSlaveGroup parentGroup = db.SlaveGroupAt(selectedId);
                    db.UpdateSlaveGroupProject(newId, parentGroup.ProjectName);
                }
                UpdateSlavesList(newId, true);
            }
        }

        /// <summary>
        /// Deletes a group after confirmation, by ID from the tree or by name within the selected
        /// group from the list. The next selection is chosen as in btnSlaveRemove_Click, except
        /// that when no neighbour or parent remains, the tree is cleared and both panels are
        /// hidden.
        /// </summary>
        private void btnSlaveGroupRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_SLAVEGROUP"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (ctxMenuSlavesOpenedInTreeView)
                {
                    db.DeleteSlaveGroup(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()));
                }
                else
                {
                    UInt32 groupID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                    ListViewItem lvItem = listViewSubSlaves.SelectedItems[0];
                    if (lvItem.ImageIndex == (int)SlaveImageIndex.Group)
                    {
                        db.DeleteSlaveGroup(groupID, lvItem.Text);
                    }
                }

                TreeNode selected = treeViewSlaveGroups.SelectedNode.NextNode;
                if (selected == null)
                {
                    selected = treeViewSlaveGroups.SelectedNode.PrevNode;
                }
                if (selected == null)
                {
                    selected = treeViewSlaveGroups.SelectedNode.Parent;
                }
                if (selected != null)
                {
                    UpdateSlavesList(UInt32.Parse(selected.Tag.ToString()), selected.ImageIndex == (int)SlaveImageIndex.Group);
                }
                else
                {
                    treeViewSlaveGroups.Nodes.Clear();
                    panelDisplayGroupProperties.Visible = panelDisplayProperties.Visible = false;
                }
            }
        }

        /// <summary>
        /// Renames a row of the sub-item list. The old name, which lvItem.Text still holds during
        /// this event, and the current group ID identify the record, and e.Label is the new name. A
        /// null label means no change. If the database refuses the name, CancelEdit keeps the old
        /// text.
        /// </summary>
        private void listViewSubSlaves_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem lvItem = listViewSubSlaves.SelectedItems[0];
            UInt32 actGroupID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
            if (e.Label != null)
            {
                if (lvItem.ImageIndex == (int)SlaveImageIndex.Group)
                {
                    if (db.UpdateSlaveGroup(e.Label, lvItem.Text, actGroupID))
                    {
                        UpdateSlavesList(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), true);
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
                else
                {
                    if (db.UpdateDisplay(e.Label, lvItem.Text, actGroupID))
                    {
                        UpdateSlavesList(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), false);
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
            }
        }

        /// <summary>
        /// Display name when txtSlavename got focus; it serves the same purpose as
        /// slaveGroupnameBefore.
        /// </summary>
        private string slavenameBefore = "";
        private void txtSlavename_Enter(object sender, EventArgs e)
        {
            slavenameBefore = txtSlavename.Text;
        }

        /// <summary>
        /// Follows the same rules as txtSlaveGroupname_Leave but writes the display name for the
        /// selected tree node.
        /// </summary>
        private void txtSlavename_Leave(object sender, EventArgs e)
        {
            if (txtSlavename.Text != null && txtSlavename.Text.Length > 0)
            {
                if (slavenameBefore != txtSlavename.Text)
                {
                    if (db.UpdateDisplay(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), txtSlavename.Text))
                    {
                        UpdateSlavesList(UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString()), false);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_NAME"));
                        txtSlavename.SelectAll();
                    }
                }
            }
            else
            {
                txtSlavename.Text = slavenameBefore;
            }
        }

        /// <summary>
        /// Copies a project file chosen by the user into the file store and selects it for the
        /// current group. In shared-folder mode the target is the file name inside
        /// PathSharedFolder; in FTP mode it is the bare file name. After a successful copy, the
        /// combo is refilled and the new entry selected, which runs
        /// comboProjects_SelectedIndexChanged. An exception from the copy is logged.
        /// </summary>
        private void btnImportProjectfile_Click(object sender, EventArgs e)
        {            
            openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Set as soon as a file is chosen, so that the following selection applies the
                // project to the group again even when its name equals the current one.
                newProjectImported = true;

                string sourcePath = openFileDialog1.FileName;
                // The file name without its folder. For example, "C:\Shows\Lobby.tcpd" gives
                // "Lobby.tcpd".
                string targetPath = Path.GetFileName(sourcePath);

                if (settings.TransferMode == Database.TransferMode.SharedFolder)
                {
                    if (settings.PathSharedFolder != "")
                    {
                        targetPath = Path.Combine(settings.PathSharedFolder, targetPath);
                    }
                    else
                    {
                        MessageBox.Show("Please configure shared folder path under 'System Management'!");
                    }
                }

                try
                {
                    if (fileStorage.InsertMedia(sourcePath, targetPath))
                    {
                        FillProjectCombo();
                        targetPath = Path.GetFileName(targetPath);
                        // FindStringExact returns -1 when the name is not in the refilled list,
                        // which leaves no item selected.
                        comboProjects.SelectedIndex = comboProjects.FindStringExact(targetPath.Replace(".tcpd", ""));
                    }
                }
                catch
                {
                    Program.WriteLog("Error in importing the project file. Please check the file storage settings under 'System Management'!");
                }
            }
        }

        /// <summary>
        /// Applies the chosen project to the group selected in the tree. When the name differs from
        /// the stored one, or a file was just imported, the project cache is dropped and the group
        /// is updated. Each display's media fields are then rebuilt and the display is flagged as
        /// updated, and sub-groups are offered the same project. The details box is filled in
        /// either case. With no selection, the project is cleared and the media fields are deleted.
        /// </summary>
        private void comboProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            UInt32 selectedGroupId = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
            if (comboProjects.SelectedItem != null)
            {
                string projectName = comboProjects.SelectedItem.ToString();

                string oldProjectName = db.SlaveGroupAt(selectedGroupId).ProjectName;
                if (newProjectImported || oldProjectName != projectName)
                {
                    // Clearing Program.LastSignageProject makes the next InsertMediafields and
                    // FillProjectDetails load the file again instead of reusing a cached copy with
                    // the same name, which matters after a re-import.
                    Program.LastSignageProject = null;
                    newProjectImported = false;
                    if (db.UpdateSlaveGroupProject(selectedGroupId, projectName))
                    {
                        List<DSDisplay> displays = db.DisplaysAt(selectedGroupId);
                        foreach (DSDisplay display in displays)
                        {
                            db.DeleteMediaFieldsBySlaveId(display.ID);
                            InsertMediafields(selectedGroupId, display.ID);
                            db.SlaveSetUpdated(display.ID, true);
                        }

                        UpdateSubSlavegroups(treeViewSlaveGroups.SelectedNode, projectName);
                    }
                }
                FillProjectDetails(projectName);
            }
            else
            {
                if (db.UpdateSlaveGroupProject(selectedGroupId, ""))
                {
                    List<DSDisplay> displays = db.DisplaysAt(selectedGroupId);
                    foreach (DSDisplay display in displays)
                    {
                        db.DeleteMediaFieldsBySlaveId(display.ID);
                    }
                }
                FillProjectDetails("");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Pushes a project down the tree, recursing over child group nodes. A sub-group with no
        /// project or the same project is updated without asking, and one with a different project
        /// only if the user agrees. A refusal also leaves that sub-group's own sub-groups
        /// unchanged, because recursion follows only a successful update. Updated groups get
        /// rebuilt media fields, and their displays are flagged as updated. An error in one child
        /// is caught, and the loop goes on.
        /// </summary>
        private void UpdateSubSlavegroups(TreeNode treeNode, string projectName)
        {
            if (treeNode != null)
            {
                foreach (TreeNode child in treeNode.Nodes)
                {
                    if (child.ImageIndex == (int)SlaveImageIndex.Group)
                    {
                        try
                        {
                            UInt32 selectedGroupId = UInt32.Parse(child.Tag.ToString());
                            DSSlaveGroup subSlavegroup = db.SlaveGroupAt(selectedGroupId);
                            if (subSlavegroup != null)
                            {
                                bool update = true;
                                if (subSlavegroup.ProjectName != projectName &&
                                    subSlavegroup.ProjectName != "")
                                {
                                    if (MessageBox.Show(RM.GetString("QUESTION_OVERWRITE_PROJECT") + "\r\n" +
                                        subSlavegroup.Groupname + " (" + subSlavegroup.ProjectName + ")",
                                        RM.GetString("QUESTION_OVERWRITE_PROJECT_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        update = false;
                                    }
                                }
                                if (update && db.UpdateSlaveGroupProject(subSlavegroup.ID, projectName))
                                {
                                    List<DSDisplay> displays = db.DisplaysAt(subSlavegroup.ID);
                                    foreach (DSDisplay display in displays)
                                    {
                                        db.DeleteMediaFieldsBySlaveId(display.ID);
                                        InsertMediafields(subSlavegroup.ID, display.ID);
                                        db.SlaveSetUpdated(display.ID, true);
                                    }
                                    UpdateSubSlavegroups(child, projectName);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the project's summary and preview, loading the project into currentProjectProps
        /// through the shared cache. An empty name or "-" clears the text box and the image. If
        /// loading returns null, an error message is shown.
        /// </summary>
        private void FillProjectDetails(string projectName)
        {
            #region project preview and details
            if (projectName == "" || projectName == "-")
            {
                txtProjectDetails.Text = "";
                pictureBoxProjectPreview.Image = null;
                return;
            }
            #endregion

            if (Program.LastSignageProject != null &&
                Program.LastSignageProject.Name == projectName)
            {
                currentProjectProps = Program.LastSignageProject;
            }
            else
            {
                if (currentProjectProps != null)
                {
                    currentProjectProps.Dispose();
                }
                currentProjectProps = Program.LastSignageProject = fileStorage.LoadProjectProperties(settings.PathSharedFolder, projectName);
            }

            txtProjectDetails.Text = "";
            if (currentProjectProps != null)
            {
                if (currentProjectProps.Resolution.Width > currentProjectProps.Resolution.Height)
                {
                    // The preview's longer side is 170 pixels, and the other side keeps the aspect
                    // ratio with integer division. 1920 x 1080 gives 170 x 95 (183600 / 1920 =
                    // 95.6, truncated), 1080 x 1920 gives 95 x 170, and a square project gives 170
                    // x 170.
                    int thumbHeight = 170 * currentProjectProps.Resolution.Height / currentProjectProps.Resolution.Width;
                    pictureBoxProjectPreview.Size = new Size(170, thumbHeight);
                }
                else
                {
                    int thumbWidth = 170 * currentProjectProps.Resolution.Width / currentProjectProps.Resolution.Height;
                    pictureBoxProjectPreview.Size = new Size(thumbWidth, 170);
                }

                DateTime created;
                // The creation date is looked up with the full shared-folder path in that mode and
                // with just "<name>.tcpd" for FTP.
                if (settings.TransferMode == Database.TransferMode.SharedFolder)
                {
                    created = fileStorage.CreationDate(settings.PathSharedFolder + "\\" + projectName + ".tcpd");
                }
                else
                {
                    created = fileStorage.CreationDate(projectName + ".tcpd");
                }

                txtProjectDetails.Text = txtProjectDetails.Text +
                    RM.GetString("CREATION_DATE") + ": " + created.ToShortDateString() + ", " + created.ToShortTimeString() + "\r\n";

                txtProjectDetails.Text = txtProjectDetails.Text +
                    RM.GetString("RESOLUTION") + ": " + currentProjectProps.Resolution.Width + " x " + currentProjectProps.Resolution.Height + " Pixel\r\n";

                txtProjectDetails.Text = txtProjectDetails.Text + RM.GetString("PAGES") + ": " + currentProjectProps.Pages.Count + "\r\n";

                // Lists macros with a RemoteIndex above 0, then buttons with one, then all system
                // variables. Each heading is written only when its list has at least one entry,
                // just before the first entry.
                List<string> controllables = new List<string>();
                foreach (MacroFunction function in currentProjectProps.MacroFunctions)
                {
                    if (function.RemoteIndex > 0)
                    {
                        controllables.Add(function.Name);
                    }
                }
                if (controllables.Count > 0)
                {
                    for (int i = 0; i < controllables.Count; i++)
                    {
                        if (i == 0)
                        {
                            txtProjectDetails.Text = txtProjectDetails.Text + RM.GetString("CONTROLLABLE") + " " + RM.GetString("MACRO_FUNCTIONS") + ": \r\n";
                        }
                        txtProjectDetails.Text = txtProjectDetails.Text + "\t" + controllables[i] + "\r\n";
                    }
                }

                controllables.Clear();
                foreach (PageProperties page in currentProjectProps.Pages)
                {
                    foreach (ControlProperties control in page.Controls)
                    {
                        if (control is ControlPropertiesButton && control.RemoteIndex > 0)
                        {
                            controllables.Add(control.Name);
                        }
                    }
                }
                if (controllables.Count > 0)
                {
                    for (int i = 0; i < controllables.Count; i++)
                    {
                        if (i == 0)
                        {
                            txtProjectDetails.Text = txtProjectDetails.Text + RM.GetString("CONTROLLABLE") + " Buttons: \r\n";
                        }
                        txtProjectDetails.Text = txtProjectDetails.Text + "\t" + controllables[i] + "\r\n";
                    }
                }

                for (int i = 0; i < currentProjectProps.SystemVariables.Count; i++)
                {
                    if (i == 0)
                    {
                        txtProjectDetails.Text = txtProjectDetails.Text + RM.GetString("VARIABLES") + ": \r\n";
                    }
                    txtProjectDetails.Text = txtProjectDetails.Text + "\t" + currentProjectProps.SystemVariables[i].Name + "\r\n";
                }
                // An out-of-range start page is reset to 0 on the project object itself, which is
                // also the cached Program.LastSignageProject.
                if (currentProjectProps.StartPageIndex >= currentProjectProps.Pages.Count)
                {
                    currentProjectProps.StartPageIndex = 0;
                }
                PageProperties startPage = currentProjectProps.Pages[currentProjectProps.StartPageIndex];
                // The start page is rendered at the preview size computed above.
                pictureBoxProjectPreview.Image = startPage.GeneratePreviewImage(pictureBoxProjectPreview.Size,
                    false, true, NoImageOperation.None, null, "");
            }
            else
            {
                MessageBox.Show(RM.GetString("ERROR_PROJECT_LOAD"));
            }
        }

        /// <summary>
        /// Opens the viewer for a double-clicked display and passes its IP address as the only
        /// argument. The preceding MouseDown has already selected the clicked node, so the ID is
        /// read from SelectedNode. Nothing runs for group nodes, when no viewer was found, or when
        /// the address fails IsSafeCommandArgument.
        /// </summary>
        private void treeViewSlaveGroups_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.ImageIndex != (int)SlaveImageIndex.Group &&
                vncViewerPath.Length > 0)
            {
                UInt32 selectedNodeID = UInt32.Parse(treeViewSlaveGroups.SelectedNode.Tag.ToString());
                string ipAddress = db.DisplayAt(selectedNodeID).IPAddress;
                if (IsSafeCommandArgument(ipAddress))
                {
                    System.Diagnostics.Process.Start(vncViewerPath, ipAddress);
                }
            }
        }
        #endregion

        #region Designer code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Menu for both the tree and the sub-item list. Its four static items stay, while
        /// FillContextMenu removes and adds the items named "temp" on each opening.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ctxMenuSlaves;
        private System.Windows.Forms.ToolStripMenuItem btnSlaveAdd;
        private System.Windows.Forms.ToolStripMenuItem btnSlaveRemove;
        private System.Windows.Forms.ToolStripMenuItem btnSlaveGroupAdd;
        private System.Windows.Forms.ToolStripMenuItem btnSlaveGroupRemove;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.SplitContainer splitContainer3;
        /// <summary>
        /// Its nodes come from db.SlaveGroupsAsTreeNodes and are replaced by UpdateSlavesList after
        /// each change. AllowDrop is on for the drag handlers.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewSlaveGroups;
        private System.Windows.Forms.Panel panelDisplayProperties;
        private System.Windows.Forms.ListView listViewMediaFields;
        private System.Windows.Forms.TextBox txtSlavename;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Panel panelDisplayGroupProperties;
        private System.Windows.Forms.TextBox txtSlaveGroupname;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label34;
        /// <summary>
        /// Lists the shown group's direct sub-groups and then its displays. Rows can be renamed in
        /// place and are matched to records by name.
        /// </summary>
        private System.Windows.Forms.ListView listViewSubSlaves;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ImageList imageListMediaIcons;
        /// <summary>
        /// Holds only the current drag image; ItemDrag clears and refills it for each drag.
        /// </summary>
        private System.Windows.Forms.ImageList imageListDrag;
        private System.Windows.Forms.ImageList imageListDisplayStatus;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBoxProjectPreview;
        /// <summary>
        /// Drop-down list of project names without ".tcpd". Changing its selection writes the
        /// project to the group selected in the tree.
        /// </summary>
        private System.Windows.Forms.ComboBox comboProjects;
        private System.Windows.Forms.Button btnImportProjectfile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label txtSlaveIP;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label txtSlaveComputername;
        private System.Windows.Forms.Label txtSlaveMAC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtProjectDetails;
        private System.Windows.Forms.Label labelScreenshot;
        private System.Windows.Forms.PictureBox pictureBoxScreenshot;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and the image lists created with it in
            // InitializeComponent, so they are disposed here together with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSTabSlaveAdmin));
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.treeViewSlaveGroups = new System.Windows.Forms.TreeView();
            this.ctxMenuSlaves = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnSlaveAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSlaveRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSlaveGroupAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSlaveGroupRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.panelDisplayProperties = new System.Windows.Forms.Panel();
            this.labelScreenshot = new System.Windows.Forms.Label();
            this.pictureBoxScreenshot = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSlaveComputername = new System.Windows.Forms.Label();
            this.txtSlaveMAC = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtSlaveIP = new System.Windows.Forms.Label();
            this.txtSlavename = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.listViewMediaFields = new System.Windows.Forms.ListView();
            this.imageListMediaIcons = new System.Windows.Forms.ImageList(this.components);
            this.label21 = new System.Windows.Forms.Label();
            this.panelDisplayGroupProperties = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtProjectDetails = new System.Windows.Forms.TextBox();
            this.btnImportProjectfile = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBoxProjectPreview = new System.Windows.Forms.PictureBox();
            this.comboProjects = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSlaveGroupname = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.listViewSubSlaves = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label19 = new System.Windows.Forms.Label();
            this.imageListDrag = new System.Windows.Forms.ImageList(this.components);
            this.imageListDisplayStatus = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.ctxMenuSlaves.SuspendLayout();
            this.panelDisplayProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenshot)).BeginInit();
            this.panelDisplayGroupProperties.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProjectPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer3
            // 
            this.splitContainer3.AccessibleDescription = null;
            this.splitContainer3.AccessibleName = null;
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.BackgroundImage = null;
            this.splitContainer3.Font = null;
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.AccessibleDescription = null;
            this.splitContainer3.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            this.splitContainer3.Panel1.BackgroundImage = null;
            this.splitContainer3.Panel1.Controls.Add(this.treeViewSlaveGroups);
            this.splitContainer3.Panel1.Controls.Add(this.label2);
            this.splitContainer3.Panel1.Font = null;
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.AccessibleDescription = null;
            this.splitContainer3.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer3.Panel2, "splitContainer3.Panel2");
            this.splitContainer3.Panel2.BackgroundImage = null;
            this.splitContainer3.Panel2.Controls.Add(this.panelDisplayProperties);
            this.splitContainer3.Panel2.Controls.Add(this.panelDisplayGroupProperties);
            this.splitContainer3.Panel2.Font = null;
            // 
            // treeViewSlaveGroups
            // 
            this.treeViewSlaveGroups.AccessibleDescription = null;
            this.treeViewSlaveGroups.AccessibleName = null;
            this.treeViewSlaveGroups.AllowDrop = true;
            resources.ApplyResources(this.treeViewSlaveGroups, "treeViewSlaveGroups");
            this.treeViewSlaveGroups.BackgroundImage = null;
            this.treeViewSlaveGroups.ContextMenuStrip = this.ctxMenuSlaves;
            this.treeViewSlaveGroups.Font = null;
            this.treeViewSlaveGroups.HideSelection = false;
            this.treeViewSlaveGroups.ImageList = this.imageListTreeView;
            this.treeViewSlaveGroups.Name = "treeViewSlaveGroups";
            this.treeViewSlaveGroups.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewSlaveGroups.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewSlaveGroups.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewSlaveGroups.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewSlaveGroups.Nodes3")))});
            this.treeViewSlaveGroups.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewSlaveGroups_NodeMouseDoubleClick);
            this.treeViewSlaveGroups.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.treeViewSlaveGroups_GiveFeedback);
            this.treeViewSlaveGroups.DragLeave += new System.EventHandler(this.treeViewSlaveGroups_DragLeave);
            this.treeViewSlaveGroups.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewSlaveGroups_AfterLabelEdit);
            this.treeViewSlaveGroups.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewSlaveGroups_DragDrop);
            this.treeViewSlaveGroups.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewSlaveGroups_MouseDown);
            this.treeViewSlaveGroups.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewSlaveGroups_DragEnter);
            this.treeViewSlaveGroups.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewSlaveGroups_ItemDrag);
            this.treeViewSlaveGroups.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewSlaveGroups_DragOver);
            // 
            // ctxMenuSlaves
            // 
            this.ctxMenuSlaves.AccessibleDescription = null;
            this.ctxMenuSlaves.AccessibleName = null;
            resources.ApplyResources(this.ctxMenuSlaves, "ctxMenuSlaves");
            this.ctxMenuSlaves.BackgroundImage = null;
            this.ctxMenuSlaves.Font = null;
            this.ctxMenuSlaves.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSlaveAdd,
            this.btnSlaveRemove,
            this.btnSlaveGroupAdd,
            this.btnSlaveGroupRemove});
            this.ctxMenuSlaves.Name = "ctxMenuSlaves";
            this.ctxMenuSlaves.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuSlaves_Opening);
            // 
            // btnSlaveAdd
            // 
            this.btnSlaveAdd.AccessibleDescription = null;
            this.btnSlaveAdd.AccessibleName = null;
            resources.ApplyResources(this.btnSlaveAdd, "btnSlaveAdd");
            this.btnSlaveAdd.BackgroundImage = null;
            this.btnSlaveAdd.Image = global::priberel.Properties.Resources.monitor_empty_add;
            this.btnSlaveAdd.Name = "btnSlaveAdd";
            this.btnSlaveAdd.ShortcutKeyDisplayString = null;
            this.btnSlaveAdd.Click += new System.EventHandler(this.btnSlaveAdd_Click);
            // 
            // btnSlaveRemove
            // 
            this.btnSlaveRemove.AccessibleDescription = null;
            this.btnSlaveRemove.AccessibleName = null;
            resources.ApplyResources(this.btnSlaveRemove, "btnSlaveRemove");
            this.btnSlaveRemove.BackgroundImage = null;
            this.btnSlaveRemove.Image = global::priberel.Properties.Resources.monitor_empty_delete;
            this.btnSlaveRemove.Name = "btnSlaveRemove";
            this.btnSlaveRemove.ShortcutKeyDisplayString = null;
            this.btnSlaveRemove.Click += new System.EventHandler(this.btnSlaveRemove_Click);
            // 
            // btnSlaveGroupAdd
            // 
            this.btnSlaveGroupAdd.AccessibleDescription = null;
            this.btnSlaveGroupAdd.AccessibleName = null;
            resources.ApplyResources(this.btnSlaveGroupAdd, "btnSlaveGroupAdd");
            this.btnSlaveGroupAdd.BackgroundImage = null;
            this.btnSlaveGroupAdd.Image = global::priberel.Properties.Resources.clients_add;
            this.btnSlaveGroupAdd.Name = "btnSlaveGroupAdd";
            this.btnSlaveGroupAdd.ShortcutKeyDisplayString = null;
            this.btnSlaveGroupAdd.Click += new System.EventHandler(this.btnSlaveGroupAdd_Click);
            // 
            // btnSlaveGroupRemove
            // 
            this.btnSlaveGroupRemove.AccessibleDescription = null;
            this.btnSlaveGroupRemove.AccessibleName = null;
            resources.ApplyResources(this.btnSlaveGroupRemove, "btnSlaveGroupRemove");
            this.btnSlaveGroupRemove.BackgroundImage = null;
            this.btnSlaveGroupRemove.Image = global::priberel.Properties.Resources.clients_delete;
            this.btnSlaveGroupRemove.Name = "btnSlaveGroupRemove";
            this.btnSlaveGroupRemove.ShortcutKeyDisplayString = null;
            this.btnSlaveGroupRemove.Click += new System.EventHandler(this.btnSlaveGroupRemove_Click);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeView.Images.SetKeyName(0, "folder_closed.png");
            this.imageListTreeView.Images.SetKeyName(1, "folder.png");
            this.imageListTreeView.Images.SetKeyName(2, "clients.png");
            this.imageListTreeView.Images.SetKeyName(3, "monitor_empty.png");
            this.imageListTreeView.Images.SetKeyName(4, "monitor_empty_ok.png");
            this.imageListTreeView.Images.SetKeyName(5, "monitor_empty_warning.png");
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelDisplayProperties
            // 
            this.panelDisplayProperties.AccessibleDescription = null;
            this.panelDisplayProperties.AccessibleName = null;
            resources.ApplyResources(this.panelDisplayProperties, "panelDisplayProperties");
            this.panelDisplayProperties.BackgroundImage = null;
            this.panelDisplayProperties.Controls.Add(this.labelScreenshot);
            this.panelDisplayProperties.Controls.Add(this.pictureBoxScreenshot);
            this.panelDisplayProperties.Controls.Add(this.label8);
            this.panelDisplayProperties.Controls.Add(this.txtSlaveComputername);
            this.panelDisplayProperties.Controls.Add(this.txtSlaveMAC);
            this.panelDisplayProperties.Controls.Add(this.label7);
            this.panelDisplayProperties.Controls.Add(this.txtSlaveIP);
            this.panelDisplayProperties.Controls.Add(this.txtSlavename);
            this.panelDisplayProperties.Controls.Add(this.label33);
            this.panelDisplayProperties.Controls.Add(this.label32);
            this.panelDisplayProperties.Controls.Add(this.label20);
            this.panelDisplayProperties.Controls.Add(this.listViewMediaFields);
            this.panelDisplayProperties.Controls.Add(this.label21);
            this.panelDisplayProperties.Font = null;
            this.panelDisplayProperties.Name = "panelDisplayProperties";
            // 
            // labelScreenshot
            // 
            this.labelScreenshot.AccessibleDescription = null;
            this.labelScreenshot.AccessibleName = null;
            resources.ApplyResources(this.labelScreenshot, "labelScreenshot");
            this.labelScreenshot.Font = null;
            this.labelScreenshot.Name = "labelScreenshot";
            // 
            // pictureBoxScreenshot
            // 
            this.pictureBoxScreenshot.AccessibleDescription = null;
            this.pictureBoxScreenshot.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxScreenshot, "pictureBoxScreenshot");
            this.pictureBoxScreenshot.BackColor = System.Drawing.Color.Black;
            this.pictureBoxScreenshot.BackgroundImage = null;
            this.pictureBoxScreenshot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxScreenshot.Font = null;
            this.pictureBoxScreenshot.ImageLocation = null;
            this.pictureBoxScreenshot.Name = "pictureBoxScreenshot";
            this.pictureBoxScreenshot.TabStop = false;
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Font = null;
            this.label8.Name = "label8";
            // 
            // txtSlaveComputername
            // 
            this.txtSlaveComputername.AccessibleDescription = null;
            this.txtSlaveComputername.AccessibleName = null;
            resources.ApplyResources(this.txtSlaveComputername, "txtSlaveComputername");
            this.txtSlaveComputername.Font = null;
            this.txtSlaveComputername.Name = "txtSlaveComputername";
            // 
            // txtSlaveMAC
            // 
            this.txtSlaveMAC.AccessibleDescription = null;
            this.txtSlaveMAC.AccessibleName = null;
            resources.ApplyResources(this.txtSlaveMAC, "txtSlaveMAC");
            this.txtSlaveMAC.Font = null;
            this.txtSlaveMAC.Name = "txtSlaveMAC";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // txtSlaveIP
            // 
            this.txtSlaveIP.AccessibleDescription = null;
            this.txtSlaveIP.AccessibleName = null;
            resources.ApplyResources(this.txtSlaveIP, "txtSlaveIP");
            this.txtSlaveIP.Font = null;
            this.txtSlaveIP.Name = "txtSlaveIP";
            // 
            // txtSlavename
            // 
            this.txtSlavename.AccessibleDescription = null;
            this.txtSlavename.AccessibleName = null;
            resources.ApplyResources(this.txtSlavename, "txtSlavename");
            this.txtSlavename.BackgroundImage = null;
            this.txtSlavename.Font = null;
            this.txtSlavename.Name = "txtSlavename";
            this.txtSlavename.Leave += new System.EventHandler(this.txtSlavename_Leave);
            this.txtSlavename.Enter += new System.EventHandler(this.txtSlavename_Enter);
            // 
            // label33
            // 
            this.label33.AccessibleDescription = null;
            this.label33.AccessibleName = null;
            resources.ApplyResources(this.label33, "label33");
            this.label33.Font = null;
            this.label33.Name = "label33";
            // 
            // label32
            // 
            this.label32.AccessibleDescription = null;
            this.label32.AccessibleName = null;
            resources.ApplyResources(this.label32, "label32");
            this.label32.Font = null;
            this.label32.Name = "label32";
            // 
            // label20
            // 
            this.label20.AccessibleDescription = null;
            this.label20.AccessibleName = null;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // listViewMediaFields
            // 
            this.listViewMediaFields.AccessibleDescription = null;
            this.listViewMediaFields.AccessibleName = null;
            resources.ApplyResources(this.listViewMediaFields, "listViewMediaFields");
            this.listViewMediaFields.BackgroundImage = null;
            this.listViewMediaFields.Font = null;
            this.listViewMediaFields.HideSelection = false;
            this.listViewMediaFields.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewMediaFields.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewMediaFields.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewMediaFields.Items2")))});
            this.listViewMediaFields.MultiSelect = false;
            this.listViewMediaFields.Name = "listViewMediaFields";
            this.listViewMediaFields.SmallImageList = this.imageListMediaIcons;
            this.listViewMediaFields.UseCompatibleStateImageBehavior = false;
            this.listViewMediaFields.View = System.Windows.Forms.View.List;
            // 
            // imageListMediaIcons
            // 
            this.imageListMediaIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMediaIcons.ImageStream")));
            this.imageListMediaIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMediaIcons.Images.SetKeyName(0, "folder_closed.png");
            this.imageListMediaIcons.Images.SetKeyName(1, "movie.png");
            this.imageListMediaIcons.Images.SetKeyName(2, "document_notebook.png");
            this.imageListMediaIcons.Images.SetKeyName(3, "document_text.png");
            this.imageListMediaIcons.Images.SetKeyName(4, "plasma_tv.png");
            this.imageListMediaIcons.Images.SetKeyName(5, "Feed-16x16.png");
            this.imageListMediaIcons.Images.SetKeyName(6, "window_earth.png");
            this.imageListMediaIcons.Images.SetKeyName(7, "film.png");
            this.imageListMediaIcons.Images.SetKeyName(8, "photo_landscape.png");
            this.imageListMediaIcons.Images.SetKeyName(9, "pdf_16x16.png");
            this.imageListMediaIcons.Images.SetKeyName(10, "adobe-swf_icon_16x16b.png");
            // 
            // label21
            // 
            this.label21.AccessibleDescription = null;
            this.label21.AccessibleName = null;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Font = null;
            this.label21.Name = "label21";
            // 
            // panelDisplayGroupProperties
            // 
            this.panelDisplayGroupProperties.AccessibleDescription = null;
            this.panelDisplayGroupProperties.AccessibleName = null;
            resources.ApplyResources(this.panelDisplayGroupProperties, "panelDisplayGroupProperties");
            this.panelDisplayGroupProperties.BackgroundImage = null;
            this.panelDisplayGroupProperties.Controls.Add(this.label1);
            this.panelDisplayGroupProperties.Controls.Add(this.groupBox1);
            this.panelDisplayGroupProperties.Controls.Add(this.txtSlaveGroupname);
            this.panelDisplayGroupProperties.Controls.Add(this.label35);
            this.panelDisplayGroupProperties.Controls.Add(this.label34);
            this.panelDisplayGroupProperties.Controls.Add(this.listViewSubSlaves);
            this.panelDisplayGroupProperties.Controls.Add(this.label19);
            this.panelDisplayGroupProperties.Font = null;
            this.panelDisplayGroupProperties.Name = "panelDisplayGroupProperties";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.txtProjectDetails);
            this.groupBox1.Controls.Add(this.btnImportProjectfile);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.pictureBoxProjectPreview);
            this.groupBox1.Controls.Add(this.comboProjects);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Font = null;
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtProjectDetails
            // 
            this.txtProjectDetails.AccessibleDescription = null;
            this.txtProjectDetails.AccessibleName = null;
            resources.ApplyResources(this.txtProjectDetails, "txtProjectDetails");
            this.txtProjectDetails.BackgroundImage = null;
            this.txtProjectDetails.Font = null;
            this.txtProjectDetails.Name = "txtProjectDetails";
            this.txtProjectDetails.ReadOnly = true;
            // 
            // btnImportProjectfile
            // 
            this.btnImportProjectfile.AccessibleDescription = null;
            this.btnImportProjectfile.AccessibleName = null;
            resources.ApplyResources(this.btnImportProjectfile, "btnImportProjectfile");
            this.btnImportProjectfile.BackgroundImage = null;
            this.btnImportProjectfile.Font = null;
            this.btnImportProjectfile.Name = "btnImportProjectfile";
            this.btnImportProjectfile.UseVisualStyleBackColor = true;
            this.btnImportProjectfile.Click += new System.EventHandler(this.btnImportProjectfile_Click);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // pictureBoxProjectPreview
            // 
            this.pictureBoxProjectPreview.AccessibleDescription = null;
            this.pictureBoxProjectPreview.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxProjectPreview, "pictureBoxProjectPreview");
            this.pictureBoxProjectPreview.BackColor = System.Drawing.Color.Gray;
            this.pictureBoxProjectPreview.BackgroundImage = null;
            this.pictureBoxProjectPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxProjectPreview.Font = null;
            this.pictureBoxProjectPreview.ImageLocation = null;
            this.pictureBoxProjectPreview.Name = "pictureBoxProjectPreview";
            this.pictureBoxProjectPreview.TabStop = false;
            // 
            // comboProjects
            // 
            this.comboProjects.AccessibleDescription = null;
            this.comboProjects.AccessibleName = null;
            resources.ApplyResources(this.comboProjects, "comboProjects");
            this.comboProjects.BackgroundImage = null;
            this.comboProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboProjects.Font = null;
            this.comboProjects.FormattingEnabled = true;
            this.comboProjects.Name = "comboProjects";
            this.comboProjects.SelectedIndexChanged += new System.EventHandler(this.comboProjects_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // txtSlaveGroupname
            // 
            this.txtSlaveGroupname.AccessibleDescription = null;
            this.txtSlaveGroupname.AccessibleName = null;
            resources.ApplyResources(this.txtSlaveGroupname, "txtSlaveGroupname");
            this.txtSlaveGroupname.BackgroundImage = null;
            this.txtSlaveGroupname.Font = null;
            this.txtSlaveGroupname.Name = "txtSlaveGroupname";
            this.txtSlaveGroupname.Leave += new System.EventHandler(this.txtSlaveGroupname_Leave);
            this.txtSlaveGroupname.Enter += new System.EventHandler(this.txtSlaveGroupname_Enter);
            // 
            // label35
            // 
            this.label35.AccessibleDescription = null;
            this.label35.AccessibleName = null;
            resources.ApplyResources(this.label35, "label35");
            this.label35.Font = null;
            this.label35.Name = "label35";
            // 
            // label34
            // 
            this.label34.AccessibleDescription = null;
            this.label34.AccessibleName = null;
            resources.ApplyResources(this.label34, "label34");
            this.label34.Font = null;
            this.label34.Name = "label34";
            // 
            // listViewSubSlaves
            // 
            this.listViewSubSlaves.AccessibleDescription = null;
            this.listViewSubSlaves.AccessibleName = null;
            resources.ApplyResources(this.listViewSubSlaves, "listViewSubSlaves");
            this.listViewSubSlaves.BackgroundImage = null;
            this.listViewSubSlaves.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader4});
            this.listViewSubSlaves.ContextMenuStrip = this.ctxMenuSlaves;
            this.listViewSubSlaves.Font = null;
            this.listViewSubSlaves.FullRowSelect = true;
            this.listViewSubSlaves.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSubSlaves.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSubSlaves.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSubSlaves.Items2")))});
            this.listViewSubSlaves.LabelEdit = true;
            this.listViewSubSlaves.MultiSelect = false;
            this.listViewSubSlaves.Name = "listViewSubSlaves";
            this.listViewSubSlaves.SmallImageList = this.imageListTreeView;
            this.listViewSubSlaves.UseCompatibleStateImageBehavior = false;
            this.listViewSubSlaves.View = System.Windows.Forms.View.Details;
            this.listViewSubSlaves.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewSubSlaves_AfterLabelEdit);
            this.listViewSubSlaves.DoubleClick += new System.EventHandler(this.listViewSubSlaves_DoubleClick);
            this.listViewSubSlaves.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewSubSlaves_MouseDown);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // label19
            // 
            this.label19.AccessibleDescription = null;
            this.label19.AccessibleName = null;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // imageListDrag
            // 
            this.imageListDrag.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListDrag, "imageListDrag");
            this.imageListDrag.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListDisplayStatus
            // 
            this.imageListDisplayStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDisplayStatus.ImageStream")));
            this.imageListDisplayStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDisplayStatus.Images.SetKeyName(0, "windows_ball_glass_red.png");
            this.imageListDisplayStatus.Images.SetKeyName(1, "windows_ball_glass_yellow.png");
            this.imageListDisplayStatus.Images.SetKeyName(2, "windows_ball_glass_green.png");
            this.imageListDisplayStatus.Images.SetKeyName(3, "bullet_ball_glass_red.png");
            this.imageListDisplayStatus.Images.SetKeyName(4, "bullet_ball_glass_green.png");
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // DSTabSlaveAdmin
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer3);
            this.Name = "DSTabSlaveAdmin";
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.ctxMenuSlaves.ResumeLayout(false);
            this.panelDisplayProperties.ResumeLayout(false);
            this.panelDisplayProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenshot)).EndInit();
            this.panelDisplayGroupProperties.ResumeLayout(false);
            this.panelDisplayGroupProperties.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProjectPreview)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
