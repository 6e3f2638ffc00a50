#region Imports

using System;
using System.Resources;

#endregion

namespace priberel.DigitalSignage.Forms
{
    partial class DSMediaSelect
    {
        ///<summary>
        ///Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSMediaSelect));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewFolders = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.listViewMediaobjects = new System.Windows.Forms.ListView();
            this.Bezeichnung = new System.Windows.Forms.ColumnHeader();
            this.Details = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageListMediaIcons = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAddFolder = new System.Windows.Forms.PictureBox();
            this.btnAddText = new System.Windows.Forms.PictureBox();
            this.btnAddLive = new System.Windows.Forms.PictureBox();
            this.btnAddUrl = new System.Windows.Forms.PictureBox();
            this.btnAddMedia = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnViewIcons = new System.Windows.Forms.Button();
            this.btnViewDetails = new System.Windows.Forms.Button();
            this.btnFolderUp = new System.Windows.Forms.PictureBox();
            this.chkPreview = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddLive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddUrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddMedia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFolderUp)).BeginInit();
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
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelPreview);
            this.splitContainer1.Panel2.Controls.Add(this.listViewMediaobjects);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // treeViewFolders
            // 
            resources.ApplyResources(this.treeViewFolders, "treeViewFolders");
            this.treeViewFolders.HideSelection = false;
            this.treeViewFolders.Name = "treeViewFolders";
            this.treeViewFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFolders_AfterSelect);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelPreview
            // 
            this.panelPreview.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Name = "panelPreview";
            // 
            // listViewMediaobjects
            // 
            this.listViewMediaobjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Bezeichnung,
            this.Details,
            this.columnHeader1});
            resources.ApplyResources(this.listViewMediaobjects, "listViewMediaobjects");
            this.listViewMediaobjects.FullRowSelect = true;
            this.listViewMediaobjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewMediaobjects.HideSelection = false;
            this.listViewMediaobjects.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewMediaobjects.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewMediaobjects.Items1")))});
            this.listViewMediaobjects.Name = "listViewMediaobjects";
            this.listViewMediaobjects.SmallImageList = this.imageListMediaIcons;
            this.listViewMediaobjects.UseCompatibleStateImageBehavior = false;
            this.listViewMediaobjects.View = System.Windows.Forms.View.Details;
            this.listViewMediaobjects.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listViewMediaobjects_ItemMouseHover);
            this.listViewMediaobjects.SelectedIndexChanged += new System.EventHandler(this.listViewMediaobjects_SelectedIndexChanged);
            this.listViewMediaobjects.DoubleClick += new System.EventHandler(this.listViewMediaobjects_DoubleClick);
            this.listViewMediaobjects.MouseEnter += new System.EventHandler(this.listViewMediaobjects_MouseEnter);
            this.listViewMediaobjects.MouseLeave += new System.EventHandler(this.listViewMediaobjects_MouseLeave);
            this.listViewMediaobjects.MouseHover += new System.EventHandler(this.listViewMediaobjects_MouseHover);
            // 
            // Bezeichnung
            // 
            resources.ApplyResources(this.Bezeichnung, "Bezeichnung");
            // 
            // Details
            // 
            resources.ApplyResources(this.Details, "Details");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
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
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAddFolder);
            this.panel1.Controls.Add(this.btnAddText);
            this.panel1.Controls.Add(this.btnAddLive);
            this.panel1.Controls.Add(this.btnAddUrl);
            this.panel1.Controls.Add(this.btnAddMedia);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.btnViewIcons);
            this.panel1.Controls.Add(this.btnViewDetails);
            this.panel1.Controls.Add(this.btnFolderUp);
            this.panel1.Controls.Add(this.chkPreview);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnAddFolder
            // 
            resources.ApplyResources(this.btnAddFolder, "btnAddFolder");
            this.btnAddFolder.Image = global::priberel.Properties.Resources.folder_add;
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.TabStop = false;
            this.toolTip1.SetToolTip(this.btnAddFolder, resources.GetString("btnAddFolder.ToolTip"));
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // btnAddText
            // 
            resources.ApplyResources(this.btnAddText, "btnAddText");
            this.btnAddText.Image = global::priberel.Properties.Resources.document_add;
            this.btnAddText.Name = "btnAddText";
            this.btnAddText.TabStop = false;
            this.toolTip1.SetToolTip(this.btnAddText, resources.GetString("btnAddText.ToolTip"));
            this.btnAddText.Click += new System.EventHandler(this.btnAddText_Click);
            // 
            // btnAddLive
            // 
            resources.ApplyResources(this.btnAddLive, "btnAddLive");
            this.btnAddLive.Image = global::priberel.Properties.Resources.plug_cinch_yellow;
            this.btnAddLive.Name = "btnAddLive";
            this.btnAddLive.TabStop = false;
            this.toolTip1.SetToolTip(this.btnAddLive, resources.GetString("btnAddLive.ToolTip"));
            this.btnAddLive.Click += new System.EventHandler(this.btnAddLive_Click);
            // 
            // btnAddUrl
            // 
            resources.ApplyResources(this.btnAddUrl, "btnAddUrl");
            this.btnAddUrl.Image = global::priberel.Properties.Resources.link_add;
            this.btnAddUrl.Name = "btnAddUrl";
            this.btnAddUrl.TabStop = false;
            this.toolTip1.SetToolTip(this.btnAddUrl, resources.GetString("btnAddUrl.ToolTip"));
            this.btnAddUrl.Click += new System.EventHandler(this.btnAddUrl_Click);
            // 
            // btnAddMedia
            // 
            resources.ApplyResources(this.btnAddMedia, "btnAddMedia");
            this.btnAddMedia.Image = global::priberel.Properties.Resources.photo_landscape_add;
            this.btnAddMedia.Name = "btnAddMedia";
            this.btnAddMedia.TabStop = false;
            this.toolTip1.SetToolTip(this.btnAddMedia, resources.GetString("btnAddMedia.ToolTip"));
            this.btnAddMedia.Click += new System.EventHandler(this.btnAddMedia_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnViewIcons
            // 
            this.btnViewIcons.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            resources.ApplyResources(this.btnViewIcons, "btnViewIcons");
            this.btnViewIcons.Name = "btnViewIcons";
            this.btnViewIcons.UseVisualStyleBackColor = true;
            this.btnViewIcons.Click += new System.EventHandler(this.btnViewIcons_Click);
            // 
            // btnViewDetails
            // 
            resources.ApplyResources(this.btnViewDetails, "btnViewDetails");
            this.btnViewDetails.Name = "btnViewDetails";
            this.btnViewDetails.UseVisualStyleBackColor = true;
            this.btnViewDetails.Click += new System.EventHandler(this.btnViewDetails_Click);
            // 
            // btnFolderUp
            // 
            resources.ApplyResources(this.btnFolderUp, "btnFolderUp");
            this.btnFolderUp.Image = global::priberel.Properties.Resources.folder_up1;
            this.btnFolderUp.Name = "btnFolderUp";
            this.btnFolderUp.TabStop = false;
            this.btnFolderUp.Click += new System.EventHandler(this.btnFolderUp2_Click);
            // 
            // chkPreview
            // 
            resources.ApplyResources(this.chkPreview, "chkPreview");
            this.chkPreview.Checked = true;
            this.chkPreview.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPreview.Name = "chkPreview";
            this.chkPreview.UseVisualStyleBackColor = true;
            this.chkPreview.Click += new System.EventHandler(this.chkPreview_Click);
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
            // DSMediaSelect
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSMediaSelect";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DSMediaSelect_FormClosing);
            this.Load += new System.EventHandler(this.DSMediaSelect_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddLive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddUrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddMedia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFolderUp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListView listViewMediaobjects;
        private System.Windows.Forms.ColumnHeader Bezeichnung;
        private System.Windows.Forms.ColumnHeader Details;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewFolders;
        private System.Windows.Forms.ImageList imageListMediaIcons;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnViewIcons;
        private System.Windows.Forms.Button btnViewDetails;
        private System.Windows.Forms.PictureBox btnFolderUp;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.CheckBox chkPreview;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox btnAddFolder;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox btnAddText;
        private System.Windows.Forms.PictureBox btnAddLive;
        private System.Windows.Forms.PictureBox btnAddUrl;
        private System.Windows.Forms.PictureBox btnAddMedia;
    }
}
