/*
 * A WinForms control that manages digital signage media: a folder tree on the left and, on the
 * right, a list of the selected folder's subfolders and media objects. Init must run first. It
 * probes the configured storage (a shared folder or an FTP server), picks the matching
 * IFileStorage and attaches event handlers according to the operator group's rights. Every rename,
 * move, add or delete goes to fileStorage first and reaches the database only when storage reports
 * success. The tree is rebuilt from the database after structural changes, and SelectFolderByTag
 * reselects a node and refills the list through UpdateMediaObjectsList. The drag handlers share
 * dragNode, dragItems, tempDropNode and timerDrag while a drag is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SharedLibrary.Components;
using priberel.DigitalSignage.Forms;
using priberel.DigitalSignage.Database;
using System.IO;
using SharedLibrary.Helper;

namespace priberel.DigitalSignage.Controls
{
    public partial class DSTabMediaContent : UserControl
    {
        // instance members
        private DSBackend db;
        /// <summary>
        /// Operator passed to Init; its ID goes to every dialog that creates or edits media
        /// objects.
        /// </summary>
        private DSOperator currentUser;
        /// <summary>
        /// Rights of the operator's group; Init and both context menus read its flags to decide
        /// which handlers and menu items exist.
        /// </summary>
        private DSOperatorGroup currentUsersGroup;
        private DSSettings settings;
        /// <summary>
        /// Folder whose contents the list shows. Its Tag holds the folder ID, which handlers read
        /// with uint.Parse(Tag.ToString()).
        /// </summary>
        private TreeNode selectedFolderNode;
        /// <summary>
        /// Set only while a tree node is being dragged. When it is non-null,
        /// treeViewFolders_DragDrop treats the drop as a folder move rather than a media move or a
        /// file drop.
        /// </summary>
        private TreeNode dragNode;
        /// <summary>
        /// Last node highlighted during DragOver, so the selection is changed only when the pointer
        /// reaches a different node.
        /// </summary>
        private TreeNode tempDropNode;
        /// <summary>
        /// Polls the pointer during drags and scrolls the tree near its top and bottom edges.
        /// </summary>
        private Timer timerDrag = new Timer();
        /// <summary>
        /// List items copied from the selection when a list drag starts. The tree's DragDrop reads
        /// them while dragNode is null.
        /// </summary>
        private ListViewItem[] dragItems;
        /// <summary>
        /// Either FileStorageShared or FileStorageFTP, chosen by Init after its access probe
        /// succeeds; it stays null if the probe fails.
        /// </summary>
        private IFileStorage fileStorage;
        private string oldFolderName;

        /// <summary>
        /// Bytes per megabyte (1024 × 1024). It is a double so that the size divisions do not
        /// truncate. For example, 5,242,880 bytes / MB_SIZE = 5.0, which is shown as "5 MB".
        /// </summary>
        private const double MB_SIZE = 1048576;               
        /// <summary>
        /// Becomes true only in Init, when db, the operator and the group are all present.
        /// </summary>
        private bool initialized;

        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        /// <summary>
        /// Builds only the designer controls; no data is loaded and no handlers beyond the
        /// designer's are attached until Init runs.
        /// </summary>
        public DSTabMediaContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the backend, checks storage access and attaches the handlers that the group's
        /// rights allow. Each failed access check returns early with the control disabled, before
        /// fileStorage is set and before any handler below is attached.
        /// </summary>
        public void Init(DSOperator currentUser, DSOperatorGroup currentUsersGroup)
        {
            // The database backend comes from a static on Program, not from the caller.
            db = Program.DigitalSignageDBAdmin;
            this.currentUser = currentUser;
            this.currentUsersGroup = currentUsersGroup;

            settings = db.Settings;

            // In shared folder mode, access means the configured directory exists. The synchronize
            // menu item is shown only in this mode.
            if (settings.TransferMode == Database.TransferMode.SharedFolder)
            {
                bool accessOK = false;
                btnSynchronize.Visible = true;

                try
                {
                    // Any exception raised while checking the path is swallowed and counts the
                    // same as a missing folder.
                    if (Directory.Exists(settings.PathSharedFolder))
                    {
                        accessOK = true;
                    }                    
                }
                catch { }

                // When access fails, the control is disabled and no further setup runs.
                if (!accessOK)
                {
                    MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FOLDER"));
                    this.Enabled = false; 
                    return;
                }

                this.fileStorage = new FileStorageShared();
            }
            else
            {               
                // In FTP mode, access is tested by listing the server root with the configured
                // credentials. An exception from creating, configuring or sending the request
                // counts as failure.
                bool accessOK = false;
                btnSynchronize.Visible = false;

                try
                {                    
                    FTPSettings ftpsettings = settings.FTPSettings;
                    System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create("ftp://" + ftpsettings.Address);
                    request.Credentials = new System.Net.NetworkCredential(ftpsettings.User, ftpsettings.Password);
                    request.Method = System.Net.WebRequestMethods.Ftp.ListDirectory;

                    // Routes the probe through the system default proxy.
                    request.Proxy = System.Net.WebRequest.DefaultWebProxy;

                    // Receiving a response is the only test. The listing is never read, and the
                    // response is disposed at once.
                    using (System.Net.FtpWebResponse response = (System.Net.FtpWebResponse)request.GetResponse())
                    {
                        accessOK = true;
                    }
                }
                catch { }

                if (!accessOK)
                {
                    MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FTP"));
                    this.Enabled = false;
                    return;
                }

                this.fileStorage = new FileStorageFTP();
            }

            fileStorage.Database = db;

            // Enabled and initialized change only when all three references are present; otherwise
            // Enabled keeps its earlier value.
            if ((db != null) && (currentUser != null) && (currentUsersGroup != null))
            {
                this.Enabled = initialized = true;
            }

            // The title of the multi-select open dialog used by btnFilesAdd_Click.
            fileDialogMediaFiles.Title = RM.GetString("ADD_MEDIA_FILES");

            // Events TreeView
            timerDrag.Interval = 200;
            // A 200 ms tick drives edge scrolling while timerDrag is enabled during drags.
            timerDrag.Tick += new EventHandler(timerDrag_Tick);
            // Clicking a folder node loads its contents. This handler is attached for every group.
            treeViewFolders.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeViewFolders_NodeMouseClick);

            // Tree node drag and rename handlers are attached only for groups with folder move
            // rights. The tree's drop handlers are also attached for groups with media move rights.
            if (currentUsersGroup.FolderMove)
            {
                treeViewFolders.AfterLabelEdit += new NodeLabelEditEventHandler(treeViewFolders_AfterLabelEdit);
                treeViewFolders.BeforeLabelEdit += new NodeLabelEditEventHandler(treeViewFolders_BeforeLabelEdit);
                treeViewFolders.ItemDrag += new ItemDragEventHandler(treeViewFolders_ItemDrag);
            }

            // Drop handling on the tree serves folder moves, list-item moves and file drops from
            // outside, so it is needed when either move right is granted.
            if (currentUsersGroup.FolderMove || currentUsersGroup.MediaMove)
            {
                treeViewFolders.GiveFeedback += new GiveFeedbackEventHandler(treeViewFolders_GiveFeedback);
                treeViewFolders.DragLeave += new EventHandler(treeViewFolders_DragLeave);
                treeViewFolders.DragDrop += new DragEventHandler(treeViewFolders_DragDrop);
                treeViewFolders.DragEnter += new DragEventHandler(treeViewFolders_DragEnter);
                treeViewFolders.DragOver += new DragEventHandler(treeViewFolders_DragOver);
            }

            // Events ListViewFiles
            listViewFiles.DoubleClick += new EventHandler(listViewFiles_DoubleClick);

            // Without the media move right, list items cannot be renamed, dragged or dropped onto.
            // Double-click stays attached but edits only folders.
            if (currentUsersGroup.MediaMove)
            {
                listViewFiles.AfterLabelEdit += new LabelEditEventHandler(listViewFiles_AfterLabelEdit);                
                listViewFiles.DragDrop += new DragEventHandler(listViewFiles_DragDrop);
                listViewFiles.DragEnter += new DragEventHandler(listViewFiles_DragEnter);
                listViewFiles.ItemDrag += new ItemDragEventHandler(listViewFiles_ItemDrag); 
            }            
        }

        /// <summary>
        /// Reloads the tree from the database and keeps the current folder selected. When no folder
        /// has been selected yet, it falls back to ID 0, the same ID btnFolderAdd_Click passes as
        /// the father of folders at root level.
        /// </summary>
        public void UpdateContent()
        {
            uint folderId = 0;

            if (selectedFolderNode != null)
            {
                folderId = uint.Parse(selectedFolderNode.Tag.ToString());
                // The selection set here is replaced when UpdateTreeViewFolders clears and
                // rebuilds the nodes. What carries over is the folder ID read just above.
                treeViewFolders.SelectedNode = selectedFolderNode;
            }

            UpdateTreeViewFolders(folderId, true);
        }

        /// <summary>
        /// Scrolls the tree one visible node at a time while a drag hovers near its edges. Within
        /// 30 pixels of the top it reveals the previous node; within 30 pixels of the bottom it
        /// reveals the next one. For example, with a tree 400 pixels high, a pointer at Y = 380 is
        /// past 370, so the tree scrolls down.
        /// </summary>
        void timerDrag_Tick(object sender, EventArgs e)
        {
            // Get the mouse position
            Point formP = this.PointToClient(Control.MousePosition);

            //See if we are above or below the TreeView and scroll accordingly
            TreeNode node = treeViewFolders.GetNodeAt(formP);

            // With no node under the pointer there is nothing to scroll from.
            if (node == null)
            {
                return;
            }

            // Hiding the drag image before EnsureVisible and Refresh, and showing it again after,
            // keeps the image from being painted into the scrolled area.
            if (formP.Y < 30)
            {
                if (node.PrevVisibleNode != null)
                {
                    node = node.PrevVisibleNode;

                    //We want to stop the image been dragged to redraw itself and appear to scroll 
                    DragHelper.ImageList_DragShowNolock(false);
                    node.EnsureVisible();
                    treeViewFolders.Refresh();
                    DragHelper.ImageList_DragShowNolock(true);
                }
                return;
            }

            if (formP.Y > treeViewFolders.Size.Height - 30)
            {
                if (node.NextVisibleNode != null)
                {
                    node = node.NextVisibleNode;

                    //We want to stop the image been dragged to redraw itself and appear to scroll 
                    DragHelper.ImageList_DragShowNolock(false);
                    node.EnsureVisible();
                    treeViewFolders.Refresh();
                    DragHelper.ImageList_DragShowNolock(true);
                }
                return;
            }
        }

        /// <summary>
        /// Reloads the list only when a different node is clicked, so clicking the current folder
        /// does not clear and refill the list.
        /// </summary>
        private void treeViewFolders_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (treeViewFolders.SelectedNode != e.Node)
            {
                treeViewFolders.SelectedNode = selectedFolderNode = e.Node;
                selectedFolderNode.Expand();
                UpdateMediaObjectsList(UInt32.Parse(selectedFolderNode.Tag.ToString()));
            }
        }

        /// <summary>
        /// Blocks renaming of the level 0 root node. The check uses the tree's SelectedNode, and
        /// the explanatory tooltip is set on selectedFolderNode.
        /// </summary>
        private void treeViewFolders_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            oldFolderName = e.Label;
            if (treeViewFolders.SelectedNode.Level == 0)
            {
                e.CancelEdit = true;
                selectedFolderNode.ToolTipText = "The name of this folder cannot be edited!";
                treeViewFolders.ShowNodeToolTips = true;
            }
           
        }

        /// <summary>
        /// Renames a folder in storage and then in the database. A null label means the edit was
        /// cancelled and nothing happens. An empty label is refused and the editor reopens.
        /// </summary>
        private void treeViewFolders_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            uint folderId = 0;

            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    // Ends edit mode before the storage and database calls run.
                    e.Node.EndEdit(false);
                    // check if label is unique in current folder
                    folderId = uint.Parse(e.Node.Tag.ToString());

                    // A false result from storage is reported as a name clash. CancelEdit restores
                    // the old text, and BeginEdit reopens the editor so the user can enter another
                    // name.
                    if (fileStorage.UpdateFolderName(folderId, e.Label))
                    {
                        db.UpdateFolder(e.Label, folderId);
                    }
                    else
                    {
                        e.CancelEdit = true;
                        MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FOLDER_EXISTS") + e.Label);
                        e.Node.BeginEdit();
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    MessageBox.Show("Invalid name!\r\nName must not be empty.");
                    e.Node.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Starts a folder drag with a custom drag image. The bitmap is the node's width plus the
        /// tree indent: the folder icon is drawn at x = 0 and the label at x = Indent. DoDragDrop
        /// blocks until the drop or cancel is handled, and treeViewFolders_DragDrop reads dragNode
        /// during that time.
        /// </summary>
        private void treeViewFolders_ItemDrag(object sender, ItemDragEventArgs e)
        {
            dragNode = (TreeNode)e.Item;
            treeViewFolders.SelectedNode = dragNode;

            // clear imageList
            imageListDrag.Images.Clear();

            // set image size
            imageListDrag.ImageSize = new Size(dragNode.Bounds.Size.Width + treeViewFolders.Indent, dragNode.Bounds.Height);

            // set combined bounds
            int widthCombinedBounds = dragNode.Bounds.Width + treeViewFolders.Indent;
            // Only the height of this rectangle is used; the bitmap width comes from
            // widthCombinedBounds.
            Rectangle combinedBounds = dragNode.Bounds;

            // create new bitmap
            using (Bitmap bitmap = new Bitmap(widthCombinedBounds, combinedBounds.Height))
            {
                // create new graphic from bitmap
                Graphics treeGraphic = Graphics.FromImage(bitmap);

                // draw node icon into new bitmap
                treeGraphic.DrawImage(imageListTreeView.Images[0], 0, 0);

                // draw node label into new bitmap
                treeGraphic.DrawString(dragNode.Text, treeViewFolders.Font, new SolidBrush(treeViewFolders.ForeColor), treeViewFolders.Indent, 1.0f);

                // add new bitmap to imageList
                imageListDrag.Images.Add(bitmap);

                // get mouse position in node coordinates
                Point mousePoint = treeViewFolders.PointToClient(Cursor.Position);
                // The hotspot keeps the grab point under the cursor. For example, with node left
                // 40, indent 19 and mouse X 50, the hotspot is 29: 10 pixels into the label plus
                // the 19-pixel icon area.
                int mouseX = mousePoint.X + treeViewFolders.Indent - dragNode.Bounds.Left;
                int mouseY = mousePoint.Y - dragNode.Bounds.Top;

                // start dragging imageList
                if (DragHelper.ImageList_BeginDrag(imageListDrag.Handle, 0, mouseX, mouseY))
                {
                    // The bitmap is passed as drag data, but the drop handler identifies the moved
                    // folder through dragNode, not through this data.
                    treeViewFolders.DoDragDrop(bitmap, DragDropEffects.Move);
                    DragHelper.ImageList_EndDrag();
                }
                // Cleared only after DoDragDrop returns, because the drop handler still needs it
                // during the drag.
                dragNode = null;
                timerDrag.Enabled = false;

                // dispose of artifacts
                treeGraphic.Dispose();
            }
        }

        /// <summary>
        /// Moves the drag image, highlights the node under the pointer as the drop target, and
        /// refuses the drop when there is no node there or the target lies inside the dragged
        /// folder's subtree.
        /// </summary>
        private void treeViewFolders_DragOver(object sender, DragEventArgs e)
        {
            Point formP = treeViewFolders.PointToClient(new Point(e.X, e.Y));
            DragHelper.ImageList_DragMove(formP.X, formP.Y);

            // Select the node under the mouse pointer
            TreeNode node = treeViewFolders.GetNodeAt(treeViewFolders.PointToClient(new Point(e.X, e.Y)));
            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Move is the default effect; the ancestor check below can still change it to None.
            e.Effect = DragDropEffects.Move;

            // The selection changes only when the target node changes. The drag image is hidden
            // while it changes so the highlight repaint does not smear it.
            if (tempDropNode != node)
            {
                DragHelper.ImageList_DragShowNolock(false);
                treeViewFolders.SelectedNode = node;
                DragHelper.ImageList_DragShowNolock(true);
                tempDropNode = node;
            }

            //See if we are dragging onto a Child node
            for (TreeNode parentNode = node; parentNode.Parent != null; parentNode = parentNode.Parent)
            {
                // Walks up from the target through its ancestors. If any ancestor is the dragged
                // node, the drop is refused, so a folder cannot be moved into its own descendant.
                // For example, dragging A over A/B/C: C's parent is B, B's parent is A, so the
                // effect becomes None.
                if (parentNode.Parent == dragNode)
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Handles three kinds of drop, checked in order: a folder node moved within the tree, list
        /// items moved to another folder, and files dropped from outside. A drop only reaches here
        /// after DragOver set an effect, and DragOver does that only when a node is under the
        /// pointer.
        /// </summary>
        private void treeViewFolders_DragDrop(object sender, DragEventArgs e)
        {
            DragHelper.ImageList_DragLeave(treeViewFolders.Handle);

            TreeNode node = treeViewFolders.GetNodeAt(treeViewFolders.PointToClient(new Point(e.X, e.Y)));

            // node to node drag drop, move dragNode to new position
            if ((dragNode != null) && (dragNode != node))
            {
                // update folder table and tree view
                if (fileStorage.MoveFolder(uint.Parse(dragNode.Tag.ToString()), uint.Parse(node.Tag.ToString())))
                {
                    // The database is updated only after storage has moved the folder. The tree is
                    // rebuilt with the target folder selected only after both succeed.
                    if (db.UpdateFolder(uint.Parse(dragNode.Tag.ToString()), uint.Parse(node.Tag.ToString())))
                    {
                        UpdateTreeViewFolders(uint.Parse(node.Tag.ToString()),true);
                    }
                }

                dragNode = null;
                timerDrag.Enabled = false;
                return;
            }

            // drag drop from listViewFiles
            if ((dragNode == null) && (dragItems != null))
            {
                // List items move from the folder currently shown (selectedFolderNode) to the drop
                // target, and the target then becomes the shown folder.
                timerDrag.Enabled = false;
                // array of items as drag item (list view does not support multible select drag drop)
                MoveMediaObjects(dragItems, uint.Parse(selectedFolderNode.Tag.ToString()), uint.Parse(node.Tag.ToString()));
                dragItems = null;
                SelectFolderNode(node);
                return;
            }

            // drag drop from explorer
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);

                    // The drop target becomes the current folder before the transfer, so the list
                    // refresh after the transfer matches the tree selection. Any exception in this
                    // branch is swallowed.
                    selectedFolderNode = node;
                    uint folderID = uint.Parse(selectedFolderNode.Tag.ToString());
                    AddFilesToSelectedFolder(filenames, folderID, true);
                }
            }
            catch (Exception)
            {                
            }
        }        

        private void treeViewFolders_DragEnter(object sender, DragEventArgs e)
        {
            // Shows the drag image in the tree and starts edge scrolling for the rest of the drag.
            DragHelper.ImageList_DragEnter(treeViewFolders.Handle, e.X - treeViewFolders.Left, e.Y - treeViewFolders.Top);

            // Enable timer for scrolling during node dragging.
            timerDrag.Enabled = true;
        }

        /// <summary>
        /// Hides the drag image and stops edge scrolling when the pointer leaves the tree.
        /// </summary>
        private void treeViewFolders_DragLeave(object sender, EventArgs e)
        {
            DragHelper.ImageList_DragLeave(treeViewFolders.Handle);
            timerDrag.Enabled = false;
        }      

        /// <summary>
        /// During a Move, it shows the plain arrow because the drag image already shows the moved
        /// item. Other effects get the system drag cursors.
        /// </summary>
        private void treeViewFolders_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                e.UseDefaultCursors = false;
                treeViewFolders.Cursor = Cursors.Default;
            }
            else
            {
                e.UseDefaultCursors = true;
            }
        }       

        /// <summary>
        /// Renames a list row in storage and the database. An ImageIndex of 0 marks a folder row,
        /// as set in UpdateMediaObjectsList. item.Text still holds the old name during this event,
        /// and the database calls use it with the current folder ID as fatherId (0 if no folder is
        /// selected) to find the record.
        /// </summary>
        private void listViewFiles_AfterLabelEdit(Object sender, LabelEditEventArgs e)
        {
            ListViewItem item = listViewFiles.SelectedItems[0];
            UInt32 fatherId = 0;

            if (selectedFolderNode != null)
            {
                fatherId = uint.Parse(selectedFolderNode.Tag.ToString());
            }

            if (e.Label != null)
            {
                // Folder
                if (item.ImageIndex == 0)
                {
                        // A folder rename also rebuilds the tree so the node shows the new name.
                        // false keeps the list as it is.
                        if(fileStorage.UpdateFolderName(uint.Parse(item.Tag.ToString()), e.Label))
                        {
                            db.UpdateFolder(e.Label, item.Text, fatherId);
                            UpdateTreeViewFolders(fatherId, false);
                        }
                        else
                        {
                            MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FOLDER_EXISTS") + e.Label);                            
                            e.CancelEdit = true;
                            item.BeginEdit();
                        }
                }
                //Media objects
                else
                {
                    // A failed media rename reopens the editor with the old name restored, just as
                    // the folder branch does.
                    if (fileStorage.UpdateMediaName(uint.Parse(item.Tag.ToString()), e.Label))
                    {
                        db.UpdateMediaObject(e.Label, item.Text, fatherId);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_SIGNAGE_FOLDER_EXISTS") + e.Label);                        
                        e.CancelEdit = true;
                        item.BeginEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only file drops from outside. List items dragged internally carry a ListViewItem
        /// array, not FileDrop data, so they add nothing here. Files go into the folder currently
        /// shown, and exceptions are swallowed.
        /// </summary>
        private void listViewFiles_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                    uint folderID = uint.Parse(selectedFolderNode.Tag.ToString());

                    AddFilesToSelectedFolder(filenames, folderID, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Move is offered for any data entering the list. Whether anything is added is decided in
        /// the drop handler.
        /// </summary>
        private void listViewFiles_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Copies the selected items into dragItems and starts the drag on the tree control. The
        /// call blocks until the drop is done, and dragItems is cleared afterwards.
        /// </summary>
        private void listViewFiles_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // array of items as drag item (list view does not support multible Copy drag drop)
            dragItems = new ListViewItem[listViewFiles.SelectedItems.Count];
            listViewFiles.SelectedItems.CopyTo(dragItems, 0);

            // get mouse position in node coordinates
            Point mousePoint = treeViewFolders.PointToClient(Cursor.Position);
            // The hotspot is computed in tree coordinates, and the indent is added to match the
            // icon offset of the tree's own drag image.
            int mouseX = mousePoint.X + treeViewFolders.Indent;
            int mouseY = mousePoint.Y;

            // Reuses image 0 of imageListDrag, which only the tree's own drag fills. The drag
            // image is shown only when BeginDrag succeeds; the drag itself starts either way.
            bool imageDrag = DragHelper.ImageList_BeginDrag(imageListDrag.Handle, 0, mouseX, mouseY);

            treeViewFolders.DoDragDrop(dragItems, DragDropEffects.Move);
            dragItems = null;
            if (imageDrag)
            {
                DragHelper.ImageList_EndDrag();
            }
        }

        /// <summary>
        /// Double-clicking one row opens a folder row or edits a media row. Media rows can be
        /// edited only with the media move right. Icons map to editors as follows: 3 opens the text
        /// editor, 4 the live video editor, and 5 to 7 the URL editor. Any other media icon starts
        /// an in-place rename.
        /// </summary>
        private void listViewFiles_DoubleClick(object sender, EventArgs e)
        {
            if (listViewFiles.SelectedItems.Count == 1)
            {
                ListViewItem selectedItem = listViewFiles.SelectedItems[0];

                // go into folder when folder selected
                if (selectedItem.ImageIndex == 0)
                {
                    if (treeViewFolders.SelectedNode != null)
                    {
                        // The row index is used as an index into the selected node's child nodes.
                        // This relies on folder rows coming first in the list, in the same order
                        // as the tree's children; UpdateMediaObjectsList adds all subfolders
                        // before any media.
                        SelectFolderNode(treeViewFolders.SelectedNode.Nodes[selectedItem.Index]);
                    }
                }
                // edit currently selected media object
                else if(currentUsersGroup.MediaMove)
                {                    
                    uint folderID = uint.Parse(treeViewFolders.SelectedNode.Tag.ToString());
                    DSMediaobject mediaobject = null;
                    bool mediaobjectChanged = false;

                    // text object icon
                    if (selectedItem.ImageIndex == 3)
                    {
                        mediaobject = db.MediaObjectAt(selectedItem.Text, uint.Parse(treeViewFolders.SelectedNode.Tag.ToString()));

                        using (DSEditText editText = new DSEditText(mediaobject.FullName, mediaobject.TextobjectText, db, folderID, currentUser.ID))
                        {
                            if (editText.ShowDialog(this) == DialogResult.OK)
                            {
                                UpdateMediaObjectsList(folderID);
                                mediaobjectChanged = true;
                            }
                        }
                    }
                    // RSS, website and stream icons
                    else if ((selectedItem.ImageIndex >= 5) && (selectedItem.ImageIndex <= 7))
                    {
                        mediaobject = db.MediaObjectAt(selectedItem.Text, uint.Parse(treeViewFolders.SelectedNode.Tag.ToString()));
                        // RSSUrl is the default; stream and website objects keep their address in
                        // other fields, so the right one is chosen before the dialog opens.
                        string url = mediaobject.RSSUrl;

                        if (mediaobject.Type == DSMediaType.Stream)
                        {
                            url = mediaobject.StreamUrl;
                        }
                        else if (mediaobject.Type == DSMediaType.Website)
                        {
                            url = mediaobject.WebsiteUrl;
                        }

                        using (DSEditURL editURL = new DSEditURL(mediaobject.Type, mediaobject.MediaName, url, db, folderID, currentUser.ID))
                        {
                            if (editURL.ShowDialog(this) == DialogResult.OK)
                            {
                                UpdateMediaObjectsList(folderID);
                                mediaobjectChanged = true;
                            }
                        }
                    }
                    // live video icon
                    else if (selectedItem.ImageIndex == 4)
                    {
                        mediaobject = db.MediaObjectAt(selectedItem.Text, uint.Parse(treeViewFolders.SelectedNode.Tag.ToString()));
                        int channelID = 0;
                        // The channel number is stored in StreamUrl as text. If it does not parse,
                        // TryParse leaves channelID at 0, which UpdateMediaObjectsList shows as
                        // the default channel.
                        int.TryParse(mediaobject.StreamUrl, out channelID);

                        using (DSEditLiveVideo live = new DSEditLiveVideo(mediaobject.Type, mediaobject.MediaName, channelID, db, folderID, currentUser.ID))
                        {
                            if (live.ShowDialog(this) == DialogResult.OK)
                            {
                                UpdateMediaObjectsList(folderID);
                                mediaobjectChanged = true;
                            }
                        }
                    }
                    else
                    {
                        selectedItem.BeginEdit();
                    }

                    // When a dialog returned OK, every slave playing the edited object is flagged
                    // for an update.
                    if (mediaobjectChanged && mediaobject != null)
                    {
                        UpdateCurrentlyRunningSlaves(mediaobject.ID);
                    }
                }
            }            
        }

        /// <summary>
        /// Flags every slave that plays a playlist containing the media object. It looks up the
        /// playlists for the object, then the slaves of each playlist. A slave on several such
        /// playlists appears more than once and is flagged again with the same value.
        /// </summary>
        private void UpdateCurrentlyRunningSlaves(uint mediaObjectId)
        {
            List<uint> playlistIds = db.PlaylistsByMediaObjectId(mediaObjectId);
            List<uint> slaveIds = new List<uint>();
            
            foreach (uint playlistId in playlistIds)
            {
                List<uint> temp = db.SlavesByPlaylistId(playlistId);
                // A null or empty slave list from the database is skipped.
                if ((temp != null) && (temp.Count > 0))
                {
                    slaveIds.AddRange(temp);
                }                
            }

            foreach (uint slaveId in slaveIds)
            {
                db.SlaveSetUpdated(slaveId, true);
            }
        }

        #region Context Menu        
        /// <summary>
        /// Hides all folder items, then shows only those the group's rights and the selected level
        /// allow. Add appears only on the root, add-subfolder on deeper levels, and remove below
        /// the root and only with both the folder-delete and media-delete rights. The visibility of
        /// btnSynchronize is set in Init, not here.
        /// </summary>
        private void ctxMenuFolders_Opening(object sender, CancelEventArgs e)
        {            
            btnFolderAdd.Visible = btnSubFolderAdd.Visible = btnFolderRemove.Visible = false;
            
            if (currentUsersGroup.FolderAdd)
            {
                btnFolderAdd.Visible = selectedFolderNode.Level == 0; // visible for root note but we can't remove folders
                btnSubFolderAdd.Visible = selectedFolderNode.Level >= 1; // visible for all sub folders        
            }
            
            if (currentUsersGroup.FolderDelete)
            {
                btnFolderRemove.Visible = (currentUsersGroup.MediaDelete && treeViewFolders.SelectedNode.Level > 0); //invisible for root note and when user has no media delete right           
            }
        }

        private void btnFolderAdd_Click(object sender, EventArgs e)
        {
            // Father ID 0 places the folder at root level. true selects the new node and opens its
            // label editor.
            AddNewFolder(RM.GetString("NEW_FOLDER"), 0, true);
        }

        private void btnFolderRemove_Click(object sender, EventArgs e)
        {
            // Deletion goes through DBRemoveFolders, which deletes in storage first and then in
            // the database. The tree is then rebuilt with the parent selected. The parent is read
            // from the old tree, which is still in place at that point.
            if (MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_FOLDER"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                uint folderID = uint.Parse(selectedFolderNode.Tag.ToString());

                // remove sub folders
                DBRemoveFolders(new List<uint>(new uint[] { folderID }));

                if (treeViewFolders.SelectedNode.Parent != null)
                {
                    UpdateTreeViewFolders(uint.Parse(treeViewFolders.SelectedNode.Parent.Tag.ToString()),true);
                }
                else
                {
                    // Falls back to ID 0 when the removed node had no parent.
                    UpdateTreeViewFolders(0, true);
                }
            }
        }

        private void btnSubFolderAdd_Click(object sender, EventArgs e)
        {
            // Creates the folder under the selected one and opens the new tree node for renaming.
            AddNewFolder(RM.GetString("NEW_FOLDER"), uint.Parse(selectedFolderNode.Tag.ToString()), true);
        }

        /// <summary>
        /// Scans the selection for folder rows (icon 0) and media rows and stops once both kinds
        /// are found. It then sets each item's visibility from those flags and the group's rights.
        /// For example, a selection of [folder, video] sets both flags on the second row, so both
        /// remove items can appear if the rights allow.
        /// </summary>
        private void ctxMenuFiles_Opening(object sender, CancelEventArgs e)
        {
            bool folderSelected = false;
            bool mediaSelected = false;

            foreach (ListViewItem item in listViewFiles.SelectedItems)
            {
                if (item.ImageIndex == 0)
                {
                    folderSelected = true;

                    if (mediaSelected)                    
                    {
                        break;
                    }
                }
                else
                {
                    mediaSelected = true;
                    if (folderSelected)
                    {
                        break;
                    }
                }
            }

            if (currentUsersGroup.MediaAdd)
            {
                // Adding media is offered only with nothing selected and a folder below the root
                // shown.
                btnFilesAdd.Visible = btnURLAdd.Visible = btnTextAdd.Visible = btnFilesAddLive.Visible = listViewFiles.SelectedItems.Count == 0 && treeViewFolders.SelectedNode.Level > 0;
            }
            else
            {
                btnFilesAdd.Visible = btnURLAdd.Visible = btnTextAdd.Visible = btnFilesAddLive.Visible = false;
            }
            
            if (currentUsersGroup.MediaDelete)
            {
                // The non-short-circuit & gives the same result as && for these booleans.
                btnFilesRemove.Visible = (listViewFiles.SelectedItems.Count > 0) & mediaSelected;
            }
            else
            {
                btnFilesRemove.Visible = btnFilesRemoveFolder.Visible = false;
            }

            if (currentUsersGroup.FolderAdd)
            {
                btnFilesAddFolder.Visible = (listViewFiles.SelectedItems.Count == 0);
            }
            else
            {
                btnFilesAddFolder.Visible = false;
            }

            if (currentUsersGroup.FolderDelete)
            {
                // Removing a folder also needs the media-delete right, because it takes the
                // folder's media with it, as in ctxMenuFolders_Opening.
                btnFilesRemoveFolder.Visible = (listViewFiles.SelectedItems.Count > 0) & folderSelected & currentUsersGroup.MediaDelete;
            }
            else
            {
                btnFilesRemoveFolder.Visible = false;
            }
        }

        private void btnFilesAdd_Click(object sender, EventArgs e)
        {
            // The dialog allows several files. They are added to the shown folder, and existing
            // files trigger an overwrite prompt.
            if (fileDialogMediaFiles.ShowDialog(this) == DialogResult.OK)
            {
                string[] filenames = fileDialogMediaFiles.FileNames;
                uint folderID = uint.Parse(selectedFolderNode.Tag.ToString());

                AddFilesToSelectedFolder(filenames, folderID, true);
            }
        }

        private void btnFilesRemove_Click(object sender, EventArgs e)
        {
            // Only media rows are deleted; folder rows in the same selection are skipped. The list
            // is then reloaded for the shown folder.
            if (MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_MEDIA"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                List<uint> fileIds = new List<uint>();

                foreach (ListViewItem item in listViewFiles.SelectedItems)
                {
                    // files only
                    if (item.ImageIndex != 0)
                    {
                        fileIds.Add(uint.Parse(item.Tag.ToString()));
                    }
                }

                DBRemoveFiles(fileIds);
                UpdateMediaObjectsList(uint.Parse(treeViewFolders.SelectedNode.Tag.ToString()));
            }
        }

        private void btnFilesAddFolder_Click(object sender, EventArgs e)
        {
            // false creates the folder as a list row under the shown folder and opens that row for
            // renaming instead of the tree node.
            AddNewFolder(RM.GetString("NEW_FOLDER"), uint.Parse(selectedFolderNode.Tag.ToString()), false);
        }

        private void btnFilesRemoveFolders_Click(object sender, EventArgs e)
        {
            // Removes only the selected folder rows, then rebuilds the tree keeping the shown
            // folder selected, which also reloads the list.
            if (MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_FOLDER"),MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
            {
                List<uint> folderIds = new List<uint>();
                foreach (ListViewItem item in listViewFiles.SelectedItems)
                {
                    // folder only
                    if (item.ImageIndex == 0)
                    {
                        folderIds.Add(uint.Parse(item.Tag.ToString()));                         
                    }
                }

                DBRemoveFolders(folderIds);
                UpdateTreeViewFolders(uint.Parse(treeViewFolders.SelectedNode.Tag.ToString()), true);
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Updates treeview folders and maintains selection
        /// </summary>
        private void UpdateTreeViewFolders(uint folderId, bool updateFilesList)
        {
            // The tree is replaced by the single root node built by the database, fully expanded.
            // If no node carries folderId, selectedFolderNode is not reassigned and the list is
            // not reloaded.
            treeViewFolders.Nodes.Clear();
            treeViewFolders.Nodes.Add(db.FoldersAsTreeNode);
            treeViewFolders.ExpandAll();

            SelectFolderByTag(treeViewFolders.Nodes[0], folderId, updateFilesList);
        }

        /// <summary>
        /// Fills the list for one folder: its subfolders first, with icon 0, then its media objects
        /// with icon (int)Type. Rows whose folder or file is missing on the shared folder are
        /// greyed and get a suffix; in FTP mode everything is shown as present. Any exception stops
        /// filling and leaves the rows added so far. The cursor is restored either way.
        /// </summary>
        private void UpdateMediaObjectsList(uint folderId)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                string path = "";
                listViewFiles.Items.Clear();

                // SubFolders
                foreach (DSFolder fol in db.SubFolders(folderId))
                {
                    DSBackend.FolderInfo folderInfo = db.GetFolderInfo(fol.ID);
                    // The second column holds the subfolder and media counts; the database
                    // supplies them per folder.
                    string folderSubInfo =
                        RM.GetString("FOLDERS") + ": " + folderInfo.subFoldersCount +
                        ", " +
                        RM.GetString("MEDIA_FILES") + ": " + folderInfo.subItemsCount;

                    // The size is shown in MB to two decimals. For example, 3,670,016 bytes /
                    // 1,048,576 = 3.5, shown as "3.5 MB". The date and time come from the folder
                    // info.
                    ListViewItem listItem = new ListViewItem(
                        new string[] { fol.FolderName, folderSubInfo, Math.Round((folderInfo.folderSize / MB_SIZE), 2) + " MB", folderInfo.folderDate.ToShortDateString() + " " + folderInfo.folderDate.ToShortTimeString() }, 0);

                    // Tag carries the folder ID that the other handlers parse. Name allows
                    // AddNewFolder to find the row with Items.Find.
                    listItem.Tag = fol.ID;
                    listItem.Name = fol.FolderName;

                    path = db.BuildDirectoryPathSharedFolder(fol.FolderName, fol.FatherFolderId);

                    bool exists = false;

                    // FTP mode skips the existence check.
                    if (settings.TransferMode == TransferMode.FTP)
                    {
                        exists = true;
                    }                    
                    else if(Directory.Exists(path))
                    {
                        exists = true;
                    }

                    listItem.ForeColor = Color.Black;
                    if (!exists)
                    {
                        listItem.ForeColor = Color.LightGray;
                        listItem.Text += (" " + RM.GetString("FOLDER_DOES_NOT_EXIST"));
                    }

                    listViewFiles.Items.Add(listItem);
                }
              
                // Mediaobjects
                List<DSMediaobject> list = db.MediaObjctsInFolder(folderId);

                // The path of the shown folder itself; each media FullName is appended to it for
                // the file check.
                path = db.BuildDirectoryPathSharedFolder("", folderId);
                
                foreach (DSMediaobject media in list)
                {                    
                    string mediaDuration = "-";

                    // Cuts TimeSpan text to two fractional digits. For example, "00:01:23.4567890"
                    // has its last '.' at index 8, and 11 < 16, so it becomes "00:01:23.45". Text
                    // without a '.' stays as it is.
                    if (media.Duration.TotalSeconds > 0)
                    {
                        mediaDuration = media.Duration.ToString();
                        int index = mediaDuration.LastIndexOf('.');
                        if ((index != -1) && ((index + 3) < mediaDuration.Length))
                        {
                            mediaDuration = mediaDuration.Substring(0, mediaDuration.LastIndexOf('.') + 3);
                        }
                    }

                    bool exists = false;

                    // The second column is replaced per type: a URL, text, page count or channel.
                    // Only Image, PDF, Video, SWF and PPT set exists, so only those are checked
                    // against a file.
                    switch (media.Type)
                    {
                        case DSMediaType.Image:
                            mediaDuration = media.TextobjectText;
                            exists = true;
                            break;
                        case DSMediaType.PDF:

                            mediaDuration = media.PageCount.ToString();
                            exists = true;
                            break;

                        case DSMediaType.RSS:
                            mediaDuration = media.RSSUrl;
                            break;
                        case DSMediaType.Stream:
                            mediaDuration = media.StreamUrl;
                            break;
                        case DSMediaType.Text:
                            mediaDuration = media.TextobjectText;
                            break;
                        case DSMediaType.Website:
                            mediaDuration = media.WebsiteUrl;
                            break;
                        case DSMediaType.Live:
                            // Channel "0" is shown as the default channel; any other value is
                            // shown as it is.
                            if (media.StreamUrl == "0")
                            {
                                mediaDuration = "Channel: Default";
                            }
                            else
                            {
                                mediaDuration = "Channel: " + media.StreamUrl;
                            }
                            break;
                        case DSMediaType.Video:
                        case DSMediaType.SWF:
                        case DSMediaType.PPT:
                            exists = true;
                            break;
                    }

                    // (int)media.Type is used as the icon index, so the order of
                    // imageListMediaIcons has to follow the media type values.
                    ListViewItem listItem = new ListViewItem(new string[] { media.FullName,
										 mediaDuration,
                                         Math.Round((media.FileSize / MB_SIZE), 2) + " MB",
                                         media.CreationDate.ToShortDateString() + " " + media.CreationDate.ToShortTimeString()},
                                         (int)media.Type);

                    listItem.Tag = media.ID;

                    // Check if medium exists
                    if (exists)
                    {
                        string fullName = path + media.FullName;
                        bool mediumExists = false;

                        // FTP mode skips the existence check.
                        if (settings.TransferMode == TransferMode.FTP)
                        {
                            mediumExists = true;
                        }                    
                        else if (File.Exists(fullName))
                        {
                            mediumExists = true;
                        }

                        listItem.ForeColor = Color.Black;

                        if (!mediumExists)
                        {
                            listItem.ForeColor = Color.LightGray;
                            listItem.Text += (" " + RM.GetString("FILE_DOES_NOT_EXIST"));
                        }
                    }

                    listViewFiles.Items.Add(listItem);
                }
            }
            catch {}
            listViewFiles.Invalidate();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Creates a folder in storage, then in the database. If the name is rejected, it retries
        /// with "_1", "_2" and so on after the original name until storage accepts one. For
        /// example, if "New Folder" and "New Folder_1" exist, "New Folder_2" is created. The loop
        /// ends only when a creation succeeds.
        /// </summary>
        private void AddNewFolder(string folderName, uint fatherId, bool selectNewFolder)
        {            
            // create phsical folder
            bool created = fileStorage.CreateFolder(folderName, fatherId);

            int nr = 1;
            while (!created)
            {
                string temp = folderName + "_" + nr;
                created = fileStorage.CreateFolder(temp, fatherId);
                if (created)
                {
                    folderName = temp;
                }
                nr++;
            }

            // add to database
            uint dbFolderId = db.InsertFolder(folderName, fatherId);
            
            // true selects the new node in the tree and opens its label editor. false keeps the
            // father selected, reloads the list, and opens the new row, found by its Name key, for
            // renaming.
            if (selectNewFolder)
            {
                UpdateTreeViewFolders(dbFolderId, true);

                // make node editable after creation
                if (treeViewFolders.SelectedNode != null)
                {
                    treeViewFolders.SelectedNode.BeginEdit();
                }
            }
            else
            {
                // add folder to listViewFiles                                
                UpdateTreeViewFolders(fatherId, true);

                // make node editable after creation
                ListViewItem[] found = listViewFiles.Items.Find(folderName, false);
                if ((found != null) && (found.Length != 0))
                {
                    found[0].BeginEdit();
                }
            }
        }

        /// <summary>
        /// Imports files into a folder through the DSFileTransfer dialog. The target path is built
        /// for shared folder or FTP storage to match fileStorage. Entries that are directories are
        /// skipped. The list is reloaded only when the dialog returns OK, and askToOverwrite is
        /// passed on to the dialog.
        /// </summary>
        private void AddFilesToSelectedFolder(string[] filenames, uint folderID, bool askToOverwrite)
        {
            string targetPath = "";
            if (fileStorage is FileStorageShared)
            {
                targetPath = db.BuildDirectoryPathSharedFolder("", folderID);
            }
            else
            {
                targetPath = db.BuildDirectoryPath("", folderID);
            }
            
            List<FileInfo> mediafiles = new List<FileInfo>();
            // file paths given -> create FileInfo List
            foreach (string filename in filenames)
            {
                FileInfo fi = new FileInfo(filename);

                // no folders please
                if (!Directory.Exists(fi.FullName))
                {
                    mediafiles.Add(fi);
                }                
            }
            using (DSFileTransfer fileTransfer = new DSFileTransfer(db, mediafiles, targetPath, folderID, currentUser.ID, askToOverwrite))
            {
                if (fileTransfer.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateMediaObjectsList(folderID);
                }
            }
        }
        
        /// <summary>
        /// Moves each dragged media row to the new folder. Folder rows are skipped. The database is
        /// updated, using the row text and the old folder ID, only when storage reports that the
        /// move succeeded; failures are skipped without a message.
        /// </summary>
        private void MoveMediaObjects(ListViewItem[] filenames, uint oldFatherFolderId, uint newFatherFolderId)
        {
            // move files (server data and database             
            foreach (ListViewItem filename in filenames)
            {
                // move only files not folders
                if (filename.ImageIndex != 0)
                {
                    if (fileStorage.MoveMedia(uint.Parse(filename.Tag.ToString()), newFatherFolderId))
                    {
                        // update database
                        db.UpdateMediaObject(filename.Text, oldFatherFolderId, newFatherFolderId);
                    }
                }
            }
        }

        /// <summary>
        /// Recursive search of folder
        /// </summary>
        private void SelectFolderByTag(TreeNode treeNode, uint folderId, bool updateFilesList)
        {            
            // The root passed in is tested first; if it matches, its children are not searched.
            // IDs are compared as strings against the Tag text.
            if (treeNode.Tag.ToString() == folderId.ToString())
            {
                treeViewFolders.SelectedNode = selectedFolderNode = treeNode;
                selectedFolderNode.Expand();

                if (updateFilesList)
                {
                    UpdateMediaObjectsList(uint.Parse(selectedFolderNode.Tag.ToString()));
                }                
            }
            else
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    // A match among the direct children returns from this level only. Callers
                    // higher up keep looping over their remaining siblings.
                    if (node.Tag.ToString() == folderId.ToString())
                    {
                        treeViewFolders.SelectedNode = selectedFolderNode = node;
                        selectedFolderNode.Expand();

                        if (updateFilesList)
                        {
                            UpdateMediaObjectsList(uint.Parse(selectedFolderNode.Tag.ToString()));
                        }                        
                        return;
                    }
                    SelectFolderByTag(node, folderId, updateFilesList);
                }
            }
        }

        /// <summary>
        /// Makes the node the shown folder, expands it and reloads the list for it.
        /// </summary>
        private void SelectFolderNode(TreeNode node)
        {
            treeViewFolders.SelectedNode = selectedFolderNode = node;
            selectedFolderNode.Expand();
            UpdateMediaObjectsList(uint.Parse(selectedFolderNode.Tag.ToString()));
        }
        #endregion

        #region Remove Files & Folders
        /// <summary>
        /// Deletes each media object in storage first and then in the database. A storage failure
        /// skips the database step silently; a database failure shows a message with the ID.
        /// </summary>
        private void DBRemoveFiles(List<uint> fileIds)
        {
            // remove files from DB and physical files on disk
            foreach (uint fileId in fileIds)
            {                
                if (fileStorage.DeleteMedia(fileId))
                {
                    if (!db.DeleteMediaObject(fileId))
                    {
                        MessageBox.Show(RM.GetString("ERROR_FILE_REMOVE1") + " " + fileId + " " + RM.GetString("ERROR_FILE_REMOVE2"));                        
                    }
                }
            }
        }

        /// <summary>
        /// Same order as DBRemoveFiles: the folder is deleted in storage first, and its database
        /// record is deleted only if that succeeds. Database failures show a message with the
        /// folder ID.
        /// </summary>
        private void DBRemoveFolders(List<uint> folderIds)
        {
            // remove subfolders and clear files within from DB and files from disk
            foreach (uint folderId in folderIds)
            {
                // remove physical files
                if(fileStorage.DeleteFolder(folderId))
                {                      
                    // clear DB
                    if (!db.DeleteFolder(folderId))
                    {
                        MessageBox.Show(RM.GetString("ERROR_FOLDER_REMOVE1") + " " + folderId + " " + RM.GetString("ERROR_FOLDER_REMOVE2"));
                    }
                }
            }
        }

        #endregion

        private void btnURLAdd_Click(object sender, EventArgs e)
        {
            // Opens the URL dialog with the RSS type and an empty name and address for a new
            // object in the selected folder; the list reloads on OK.
            uint folderID = uint.Parse(treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditURL editURL = new DSEditURL(DSMediaType.RSS, "", "", db, folderID, currentUser.ID))
            {
                if (editURL.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateMediaObjectsList(folderID);
                }
            }
        }

        private void btnTextAdd_Click(object sender, EventArgs e)
        {
            // Opens the text editor with an empty name and text; the list reloads on OK.
            uint folderID = uint.Parse(treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditText editText = new DSEditText("", "", db, folderID, currentUser.ID))
            {
                if (editText.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateMediaObjectsList(folderID);
                }
            }
        }
       
        private void btnFilesAddLive_Click(object sender, EventArgs e)
        {
            // A new live object starts on channel 0, which the list shows as the default channel.
            uint folderID = uint.Parse(treeViewFolders.SelectedNode.Tag.ToString());

            using (DSEditLiveVideo liveVideo = new DSEditLiveVideo(DSMediaType.Live, "", 0, db, folderID, currentUser.ID))
            {
                if (liveVideo.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateMediaObjectsList(folderID);
                }
            }
        }
        
        /// <summary>
        /// Imports what exists on disk under the selected folder's shared path. Files are added
        /// without overwrite prompts, subfolders are added recursively through AddSubFolders, and
        /// the tree is rebuilt. Any exception stops the import silently.
        /// </summary>
        private void btnSynchronize_Click(object sender, EventArgs e)
        {
            // shared only
            try
            {
                uint folderID = uint.Parse(selectedFolderNode.Tag.ToString());
                string targetPath = db.BuildDirectoryPathSharedFolder("", folderID);

                AddFilesToSelectedFolder(Directory.GetFiles(targetPath), folderID, false);
                AddSubFolders(Directory.GetDirectories(targetPath), folderID);

                UpdateTreeViewFolders(folderID, true);
            }
            catch { }
        }

        /// <summary>
        /// Mirrors directories on disk into the database below fatherFolderId, then imports each
        /// directory's files and recurses into its subdirectories. A failure in one directory is
        /// swallowed and the loop moves on to the next.
        /// </summary>
        private void AddSubFolders(string[] folderPaths, uint fatherFolderId)
        {
            if (folderPaths != null)
            {
                foreach(string path in folderPaths)
                {
                    try
                    {   
                        // The folder name is the text after the last backslash. For example, a
                        // path ending in "\Promo\Summer" gives "Summer".
                        string folderName = path.Substring(path.LastIndexOf('\\') + 1);

                        // workaround to avoid folder name duplicates
                        DSFolder tempFolder = db.FolderAt(folderName, fatherFolderId);

                        // A folder record is inserted only when none with this name exists under
                        // the father, so synchronizing twice does not add duplicates.
                        if (tempFolder == null)
                        {
                            db.InsertFolder(folderName, fatherFolderId);
                        }
                        
                        // Looked up again so that tempFolder holds the record's ID whether it was
                        // found or just inserted.
                        tempFolder = db.FolderAt(folderName, fatherFolderId);

                        AddFilesToSelectedFolder(Directory.GetFiles(path), tempFolder.ID, false);

                        AddSubFolders(Directory.GetDirectories(path), tempFolder.ID);
                    }
                    catch { }
                }
            }
        }
    }
}
