namespace priberel.DigitalSignage.Controls
{
    partial class DSTabMediaContent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSTabMediaContent));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewFolders = new System.Windows.Forms.TreeView();
            this.ctxMenuFolders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnFolderAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSubFolderAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFolderRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSynchronize = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.ctxMenuFiles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnFilesAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnURLAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFilesAddLive = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTextAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFilesRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFilesAddFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFilesRemoveFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListMediaIcons = new System.Windows.Forms.ImageList(this.components);
            this.fileDialogMediaFiles = new System.Windows.Forms.OpenFileDialog();
            this.imageListDrag = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnFilesSynchronizeFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.ctxMenuFolders.SuspendLayout();
            this.ctxMenuFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewFolders);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewFiles);
            // 
            // treeViewFolders
            // 
            this.treeViewFolders.AllowDrop = true;
            this.treeViewFolders.ContextMenuStrip = this.ctxMenuFolders;
            resources.ApplyResources(this.treeViewFolders, "treeViewFolders");
            this.treeViewFolders.FullRowSelect = true;
            this.treeViewFolders.HideSelection = false;
            this.treeViewFolders.ImageList = this.imageListTreeView;
            this.treeViewFolders.LabelEdit = true;
            this.treeViewFolders.Name = "treeViewFolders";
            this.treeViewFolders.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewFolders.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewFolders.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewFolders.Nodes2")))});
            // 
            // ctxMenuFolders
            // 
            this.ctxMenuFolders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFolderAdd,
            this.btnSubFolderAdd,
            this.btnFolderRemove,
            this.btnSynchronize});
            this.ctxMenuFolders.Name = "ctxMenuFolders";
            resources.ApplyResources(this.ctxMenuFolders, "ctxMenuFolders");
            this.ctxMenuFolders.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuFolders_Opening);
            // 
            // btnFolderAdd
            // 
            this.btnFolderAdd.Image = global::priberel.Properties.Resources.folder_add;
            this.btnFolderAdd.Name = "btnFolderAdd";
            resources.ApplyResources(this.btnFolderAdd, "btnFolderAdd");
            this.btnFolderAdd.Click += new System.EventHandler(this.btnFolderAdd_Click);
            // 
            // btnSubFolderAdd
            // 
            this.btnSubFolderAdd.Image = global::priberel.Properties.Resources.folder_add;
            this.btnSubFolderAdd.Name = "btnSubFolderAdd";
            resources.ApplyResources(this.btnSubFolderAdd, "btnSubFolderAdd");
            this.btnSubFolderAdd.Click += new System.EventHandler(this.btnSubFolderAdd_Click);
            // 
            // btnFolderRemove
            // 
            this.btnFolderRemove.Image = global::priberel.Properties.Resources.folder_delete;
            this.btnFolderRemove.Name = "btnFolderRemove";
            resources.ApplyResources(this.btnFolderRemove, "btnFolderRemove");
            this.btnFolderRemove.Click += new System.EventHandler(this.btnFolderRemove_Click);
            // 
            // btnSynchronize
            // 
            this.btnSynchronize.Image = global::priberel.Properties.Resources.folder_refresh;
            this.btnSynchronize.Name = "btnSynchronize";
            resources.ApplyResources(this.btnSynchronize, "btnSynchronize");
            this.btnSynchronize.Click += new System.EventHandler(this.btnSynchronize_Click);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeView.Images.SetKeyName(0, "folder_closed.png");
            this.imageListTreeView.Images.SetKeyName(1, "folder.png");
            this.imageListTreeView.Images.SetKeyName(2, "clients.png");
            this.imageListTreeView.Images.SetKeyName(3, "monitor_empty.png");
            // 
            // listViewFiles
            // 
            this.listViewFiles.AllowColumnReorder = true;
            this.listViewFiles.AllowDrop = true;
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader5,
            this.columnHeader6});
            this.listViewFiles.ContextMenuStrip = this.ctxMenuFiles;
            resources.ApplyResources(this.listViewFiles, "listViewFiles");
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewFiles.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewFiles.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewFiles.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewFiles.Items2")))});
            this.listViewFiles.LabelEdit = true;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.SmallImageList = this.imageListMediaIcons;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // ctxMenuFiles
            // 
            this.ctxMenuFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFilesAdd,
            this.btnURLAdd,
            this.btnFilesAddLive,
            this.btnTextAdd,
            this.btnFilesRemove,
            this.btnFilesAddFolder,
            this.btnFilesRemoveFolder,
            this.btnFilesSynchronizeFolder});
            this.ctxMenuFiles.Name = "ctxMenuFolders";
            resources.ApplyResources(this.ctxMenuFiles, "ctxMenuFiles");
            this.ctxMenuFiles.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuFiles_Opening);
            // 
            // btnFilesAdd
            // 
            this.btnFilesAdd.Image = global::priberel.Properties.Resources.photo_landscape_add;
            this.btnFilesAdd.Name = "btnFilesAdd";
            resources.ApplyResources(this.btnFilesAdd, "btnFilesAdd");
            this.btnFilesAdd.Click += new System.EventHandler(this.btnFilesAdd_Click);
            // 
            // btnURLAdd
            // 
            this.btnURLAdd.Image = global::priberel.Properties.Resources.link_add;
            this.btnURLAdd.Name = "btnURLAdd";
            resources.ApplyResources(this.btnURLAdd, "btnURLAdd");
            this.btnURLAdd.Click += new System.EventHandler(this.btnURLAdd_Click);
            // 
            // btnFilesAddLive
            // 
            this.btnFilesAddLive.Image = global::priberel.Properties.Resources.plug_cinch_yellow;
            this.btnFilesAddLive.Name = "btnFilesAddLive";
            resources.ApplyResources(this.btnFilesAddLive, "btnFilesAddLive");
            this.btnFilesAddLive.Click += new System.EventHandler(this.btnFilesAddLive_Click);
            // 
            // btnTextAdd
            // 
            this.btnTextAdd.Image = global::priberel.Properties.Resources.document_add;
            this.btnTextAdd.Name = "btnTextAdd";
            resources.ApplyResources(this.btnTextAdd, "btnTextAdd");
            this.btnTextAdd.Click += new System.EventHandler(this.btnTextAdd_Click);
            // 
            // btnFilesRemove
            // 
            this.btnFilesRemove.Image = global::priberel.Properties.Resources.delete1;
            this.btnFilesRemove.Name = "btnFilesRemove";
            resources.ApplyResources(this.btnFilesRemove, "btnFilesRemove");
            this.btnFilesRemove.Click += new System.EventHandler(this.btnFilesRemove_Click);
            // 
            // btnFilesAddFolder
            // 
            this.btnFilesAddFolder.Image = global::priberel.Properties.Resources.folder_add;
            this.btnFilesAddFolder.Name = "btnFilesAddFolder";
            resources.ApplyResources(this.btnFilesAddFolder, "btnFilesAddFolder");
            this.btnFilesAddFolder.Click += new System.EventHandler(this.btnFilesAddFolder_Click);
            // 
            // btnFilesRemoveFolder
            // 
            this.btnFilesRemoveFolder.Image = global::priberel.Properties.Resources.folder_delete;
            this.btnFilesRemoveFolder.Name = "btnFilesRemoveFolder";
            resources.ApplyResources(this.btnFilesRemoveFolder, "btnFilesRemoveFolder");
            this.btnFilesRemoveFolder.Click += new System.EventHandler(this.btnFilesRemoveFolders_Click);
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
            this.imageListMediaIcons.Images.SetKeyName(11, "Powerpoint2003_16x16.gif");
            // 
            // fileDialogMediaFiles
            // 
            resources.ApplyResources(this.fileDialogMediaFiles, "fileDialogMediaFiles");
            this.fileDialogMediaFiles.Multiselect = true;
            // 
            // imageListDrag
            // 
            this.imageListDrag.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListDrag, "imageListDrag");
            this.imageListDrag.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnFilesSynchronizeFolder
            // 
            this.btnFilesSynchronizeFolder.Image = global::priberel.Properties.Resources.folder_refresh;
            this.btnFilesSynchronizeFolder.Name = "btnFilesSynchronizeFolder";
            resources.ApplyResources(this.btnFilesSynchronizeFolder, "btnFilesSynchronizeFolder");
            this.btnFilesSynchronizeFolder.Click += new System.EventHandler(this.btnSynchronize_Click);
            // 
            // DSTabMediaContent
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DSTabMediaContent";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ctxMenuFolders.ResumeLayout(false);
            this.ctxMenuFiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewFolders;
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip ctxMenuFolders;
        private System.Windows.Forms.ToolStripMenuItem btnFolderAdd;
        private System.Windows.Forms.ToolStripMenuItem btnSubFolderAdd;
        private System.Windows.Forms.ToolStripMenuItem btnFolderRemove;
        private System.Windows.Forms.ContextMenuStrip ctxMenuFiles;
        private System.Windows.Forms.ToolStripMenuItem btnFilesAdd;
        private System.Windows.Forms.ToolStripMenuItem btnFilesRemove;
        private System.Windows.Forms.ToolStripMenuItem btnFilesAddFolder;
        private System.Windows.Forms.ToolStripMenuItem btnFilesRemoveFolder;
        private System.Windows.Forms.OpenFileDialog fileDialogMediaFiles;
        private System.Windows.Forms.ImageList imageListMediaIcons;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.ImageList imageListDrag;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem btnURLAdd;
        private System.Windows.Forms.ToolStripMenuItem btnTextAdd;
        private System.Windows.Forms.ToolStripMenuItem btnFilesAddLive;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ToolStripMenuItem btnSynchronize;
        private System.Windows.Forms.ToolStripMenuItem btnFilesSynchronizeFolder;
    }
}
