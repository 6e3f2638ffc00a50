namespace priberel.DigitalSignage.Forms
{
    partial class DSCommandAppProperties
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCommandAppProperties));
            this.label1 = new System.Windows.Forms.Label();
            this.dtPickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.panelNoSeries = new System.Windows.Forms.Panel();
            this.dtPickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.panelSeries = new System.Windows.Forms.Panel();
            this.labelSeriesBegin = new System.Windows.Forms.Label();
            this.labelSeriesEvery = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.imageListMediaIcons = new System.Windows.Forms.ImageList(this.components);
            this.treeViewDisplays = new System.Windows.Forms.TreeView();
            this.imageListDisplayStatus = new System.Windows.Forms.ImageList(this.components);
            this.comboDisplayGroup = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSeriesUnchecked = new System.Windows.Forms.Button();
            this.btnSeriesChecked = new System.Windows.Forms.Button();
            this.btnSeries = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSortUp = new System.Windows.Forms.Button();
            this.btnSortDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.listViewCommands = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAdd2 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelete2 = new System.Windows.Forms.ToolStripMenuItem();
            this.panelNoSeries.SuspendLayout();
            this.panelSeries.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtPickerStartDate
            // 
            this.dtPickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtPickerStartDate, "dtPickerStartDate");
            this.dtPickerStartDate.Name = "dtPickerStartDate";
            // 
            // panelNoSeries
            // 
            this.panelNoSeries.Controls.Add(this.dtPickerStartTime);
            this.panelNoSeries.Controls.Add(this.label3);
            this.panelNoSeries.Controls.Add(this.dtPickerStartDate);
            this.panelNoSeries.Controls.Add(this.label1);
            resources.ApplyResources(this.panelNoSeries, "panelNoSeries");
            this.panelNoSeries.Name = "panelNoSeries";
            // 
            // dtPickerStartTime
            // 
            resources.ApplyResources(this.dtPickerStartTime, "dtPickerStartTime");
            this.dtPickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickerStartTime.Name = "dtPickerStartTime";
            this.dtPickerStartTime.ShowUpDown = true;
            this.dtPickerStartTime.Value = new System.DateTime(2009, 3, 5, 17, 0, 0, 0);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelSeries
            // 
            this.panelSeries.Controls.Add(this.labelSeriesBegin);
            this.panelSeries.Controls.Add(this.labelSeriesEvery);
            this.panelSeries.Controls.Add(this.label5);
            resources.ApplyResources(this.panelSeries, "panelSeries");
            this.panelSeries.Name = "panelSeries";
            // 
            // labelSeriesBegin
            // 
            resources.ApplyResources(this.labelSeriesBegin, "labelSeriesBegin");
            this.labelSeriesBegin.Name = "labelSeriesBegin";
            // 
            // labelSeriesEvery
            // 
            resources.ApplyResources(this.labelSeriesEvery, "labelSeriesEvery");
            this.labelSeriesEvery.Name = "labelSeriesEvery";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // treeViewDisplays
            // 
            resources.ApplyResources(this.treeViewDisplays, "treeViewDisplays");
            this.treeViewDisplays.FullRowSelect = true;
            this.treeViewDisplays.ImageList = this.imageListDisplayStatus;
            this.treeViewDisplays.Name = "treeViewDisplays";
            this.treeViewDisplays.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes2")))});
            this.treeViewDisplays.ShowPlusMinus = false;
            this.treeViewDisplays.ShowRootLines = false;
            this.treeViewDisplays.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewDisplays_NodeMouseClick);
            // 
            // imageListDisplayStatus
            // 
            this.imageListDisplayStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDisplayStatus.ImageStream")));
            this.imageListDisplayStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDisplayStatus.Images.SetKeyName(0, "checkbox.png");
            this.imageListDisplayStatus.Images.SetKeyName(1, "checkbox_intermediate.png");
            this.imageListDisplayStatus.Images.SetKeyName(2, "checkbox_unchecked.png");
            // 
            // comboDisplayGroup
            // 
            this.comboDisplayGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDisplayGroup.FormattingEnabled = true;
            resources.ApplyResources(this.comboDisplayGroup, "comboDisplayGroup");
            this.comboDisplayGroup.Name = "comboDisplayGroup";
            this.comboDisplayGroup.SelectedIndexChanged += new System.EventHandler(this.comboDisplayGroup_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image = global::priberel.Properties.Resources.check;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::priberel.Properties.Resources.delete2;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSeriesUnchecked
            // 
            resources.ApplyResources(this.btnSeriesUnchecked, "btnSeriesUnchecked");
            this.btnSeriesUnchecked.Image = global::priberel.Properties.Resources.checkbox_unchecked;
            this.btnSeriesUnchecked.Name = "btnSeriesUnchecked";
            this.btnSeriesUnchecked.UseVisualStyleBackColor = true;
            // 
            // btnSeriesChecked
            // 
            resources.ApplyResources(this.btnSeriesChecked, "btnSeriesChecked");
            this.btnSeriesChecked.Image = global::priberel.Properties.Resources.checkbox;
            this.btnSeriesChecked.Name = "btnSeriesChecked";
            this.btnSeriesChecked.UseVisualStyleBackColor = true;
            // 
            // btnSeries
            // 
            resources.ApplyResources(this.btnSeries, "btnSeries");
            this.btnSeries.AutoCheck = false;
            this.btnSeries.Checked = true;
            this.btnSeries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnSeries.Image = global::priberel.Properties.Resources.checkbox;
            this.btnSeries.Name = "btnSeries";
            this.btnSeries.UseVisualStyleBackColor = true;
            this.btnSeries.Click += new System.EventHandler(this.btnSeries_Click);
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
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = global::priberel.Properties.Resources.delete1;
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // listViewCommands
            // 
            resources.ApplyResources(this.listViewCommands, "listViewCommands");
            this.listViewCommands.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewCommands.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewCommands.GridLines = true;
            this.listViewCommands.Name = "listViewCommands";
            this.listViewCommands.UseCompatibleStateImageBehavior = false;
            this.listViewCommands.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnEdit,
            this.btnAdd2,
            this.btnDelete2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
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
            // btnDelete2
            // 
            this.btnDelete2.Image = global::priberel.Properties.Resources.delete1;
            this.btnDelete2.Name = "btnDelete2";
            resources.ApplyResources(this.btnDelete2, "btnDelete2");
            this.btnDelete2.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // DSCommandAppProperties
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listViewCommands);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.treeViewDisplays);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboDisplayGroup);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSeriesUnchecked);
            this.Controls.Add(this.btnSeriesChecked);
            this.Controls.Add(this.btnSeries);
            this.Controls.Add(this.panelNoSeries);
            this.Controls.Add(this.panelSeries);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSortUp);
            this.Controls.Add(this.btnSortDown);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSCommandAppProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DSAppointmentProperties_Shown);
            this.panelNoSeries.ResumeLayout(false);
            this.panelNoSeries.PerformLayout();
            this.panelSeries.ResumeLayout(false);
            this.panelSeries.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtPickerStartDate;
        private System.Windows.Forms.Panel panelNoSeries;
        private System.Windows.Forms.Panel panelSeries;
        private System.Windows.Forms.DateTimePicker dtPickerStartTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelSeriesBegin;
        private System.Windows.Forms.Label labelSeriesEvery;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox btnSeries;
        private System.Windows.Forms.Button btnSeriesUnchecked;
        private System.Windows.Forms.Button btnSeriesChecked;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TreeView treeViewDisplays;
        private System.Windows.Forms.ImageList imageListDisplayStatus;
        private System.Windows.Forms.ImageList imageListMediaIcons;
        private System.Windows.Forms.ComboBox comboDisplayGroup;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView listViewCommands;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSortUp;
        private System.Windows.Forms.Button btnSortDown;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem btnEdit;
        private System.Windows.Forms.ToolStripMenuItem btnAdd2;
        private System.Windows.Forms.ToolStripMenuItem btnDelete2;
    }
}
