namespace priberel.DigitalSignage.Controls
{
    partial class PlaylistEditor
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaylistEditor));
            this.listViewMediaObjects = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAdd2 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSortUp = new System.Windows.Forms.Button();
            this.btnSortDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelDuration = new System.Windows.Forms.Label();
            this.lblPlaylistName = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnDelete2 = new System.Windows.Forms.Button();
            this.comboPlaylists = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewMediaObjects
            // 
            resources.ApplyResources(this.listViewMediaObjects, "listViewMediaObjects");
            this.listViewMediaObjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4});
            this.listViewMediaObjects.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewMediaObjects.FullRowSelect = true;
            this.listViewMediaObjects.GridLines = true;
            this.listViewMediaObjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewMediaObjects.HideSelection = false;
            this.listViewMediaObjects.Name = "listViewMediaObjects";
            this.listViewMediaObjects.UseCompatibleStateImageBehavior = false;
            this.listViewMediaObjects.View = System.Windows.Forms.View.Details;
            this.listViewMediaObjects.SelectedIndexChanged += new System.EventHandler(this.listViewMediaObjects_SelectedIndexChanged);
            this.listViewMediaObjects.DoubleClick += new System.EventHandler(this.btnEdit_Click);
            this.listViewMediaObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewMediaObjects_MouseDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnEdit,
            this.btnAdd2,
            this.btnDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // btnEdit
            // 
            this.btnEdit.Image = global::priberel.Properties.Resources.preferences2;
            this.btnEdit.Name = "btnEdit";
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd2
            // 
            this.btnAdd2.Image = global::priberel.Properties.Resources.add;
            this.btnAdd2.Name = "btnAdd2";
            resources.ApplyResources(this.btnAdd2, "btnAdd2");
            this.btnAdd2.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = global::priberel.Properties.Resources.delete1;
            this.btnDelete.Name = "btnDelete";
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = global::priberel.Properties.Resources.add;
            this.btnAdd.Name = "btnAdd";
            this.toolTip1.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSortUp
            // 
            resources.ApplyResources(this.btnSortUp, "btnSortUp");
            this.btnSortUp.Image = global::priberel.Properties.Resources.arrow_up_blue;
            this.btnSortUp.Name = "btnSortUp";
            this.toolTip1.SetToolTip(this.btnSortUp, resources.GetString("btnSortUp.ToolTip"));
            this.btnSortUp.UseVisualStyleBackColor = true;
            this.btnSortUp.Click += new System.EventHandler(this.btnSortUp_Click);
            // 
            // btnSortDown
            // 
            resources.ApplyResources(this.btnSortDown, "btnSortDown");
            this.btnSortDown.Image = global::priberel.Properties.Resources.arrow_down_blue;
            this.btnSortDown.Name = "btnSortDown";
            this.toolTip1.SetToolTip(this.btnSortDown, resources.GetString("btnSortDown.ToolTip"));
            this.btnSortDown.UseVisualStyleBackColor = true;
            this.btnSortDown.Click += new System.EventHandler(this.btnSortDown_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // labelDuration
            // 
            resources.ApplyResources(this.labelDuration, "labelDuration");
            this.labelDuration.Name = "labelDuration";
            // 
            // lblPlaylistName
            // 
            resources.ApplyResources(this.lblPlaylistName, "lblPlaylistName");
            this.lblPlaylistName.Name = "lblPlaylistName";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Image = global::priberel.Properties.Resources.floppy_disk1;
            this.btnSave.Name = "btnSave";
            this.toolTip1.SetToolTip(this.btnSave, resources.GetString("btnSave.ToolTip"));
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Image = global::priberel.Properties.Resources.folder1;
            this.btnOpen.Name = "btnOpen";
            this.toolTip1.SetToolTip(this.btnOpen, resources.GetString("btnOpen.ToolTip"));
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnDelete2
            // 
            resources.ApplyResources(this.btnDelete2, "btnDelete2");
            this.btnDelete2.Image = global::priberel.Properties.Resources.delete1;
            this.btnDelete2.Name = "btnDelete2";
            this.toolTip1.SetToolTip(this.btnDelete2, resources.GetString("btnDelete2.ToolTip"));
            this.btnDelete2.UseVisualStyleBackColor = true;
            this.btnDelete2.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // comboPlaylists
            // 
            resources.ApplyResources(this.comboPlaylists, "comboPlaylists");
            this.comboPlaylists.DropDownHeight = 200;
            this.comboPlaylists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlaylists.DropDownWidth = 225;
            this.comboPlaylists.FormattingEnabled = true;
            this.comboPlaylists.Name = "comboPlaylists";
            this.comboPlaylists.SelectedIndexChanged += new System.EventHandler(this.comboPlaylists_SelectedIndexChanged);
            // 
            // PlaylistEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.comboPlaylists);
            this.Controls.Add(this.lblPlaylistName);
            this.Controls.Add(this.listViewMediaObjects);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSortUp);
            this.Controls.Add(this.btnSortDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.labelDuration);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnDelete2);
            this.Name = "PlaylistEditor";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView listViewMediaObjects;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSortUp;
        private System.Windows.Forms.Button btnSortDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label labelDuration;
        private System.Windows.Forms.Label lblPlaylistName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem btnEdit;
        private System.Windows.Forms.ToolStripMenuItem btnDelete;
        private System.Windows.Forms.ToolStripMenuItem btnAdd2;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnDelete2;
        private System.Windows.Forms.ComboBox comboPlaylists;
    }
}
