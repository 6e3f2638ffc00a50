namespace priberel.DigitalSignage.Controls
{
  partial class DisplayFilter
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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayFilter));
      this.imageListDisplayStatus = new System.Windows.Forms.ImageList(this.components);
      this.treeViewDisplays = new System.Windows.Forms.TreeView();
      this.chkAll = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // imageListDisplayStatus
      // 
      this.imageListDisplayStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDisplayStatus.ImageStream")));
      this.imageListDisplayStatus.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListDisplayStatus.Images.SetKeyName(0, "checkbox.png");
      this.imageListDisplayStatus.Images.SetKeyName(1, "checkbox_intermediate.png");
      this.imageListDisplayStatus.Images.SetKeyName(2, "checkbox_unchecked.png");
      // 
      // treeViewDisplays
      // 
      this.treeViewDisplays.AccessibleDescription = null;
      this.treeViewDisplays.AccessibleName = null;
      resources.ApplyResources(this.treeViewDisplays, "treeViewDisplays");
      this.treeViewDisplays.BackgroundImage = null;
      this.treeViewDisplays.Font = null;
      this.treeViewDisplays.FullRowSelect = true;
      this.treeViewDisplays.ImageList = this.imageListDisplayStatus;
      this.treeViewDisplays.Name = "treeViewDisplays";
      this.treeViewDisplays.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes2")))});
      this.treeViewDisplays.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewDisplays_NodeMouseClick);
      // 
      // chkAll
      // 
      this.chkAll.AccessibleDescription = null;
      this.chkAll.AccessibleName = null;
      resources.ApplyResources(this.chkAll, "chkAll");
      this.chkAll.BackgroundImage = null;
      this.chkAll.Checked = true;
      this.chkAll.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkAll.Font = null;
      this.chkAll.Name = "chkAll";
      this.chkAll.UseVisualStyleBackColor = true;
      this.chkAll.Click += new System.EventHandler(this.chkAll_Click);
      // 
      // DisplayFilter
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.LightSkyBlue;
      this.BackgroundImage = null;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.chkAll);
      this.Controls.Add(this.treeViewDisplays);
      this.Name = "DisplayFilter";
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DisplayFilter_MouseMove);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.ImageList imageListDisplayStatus;
    private System.Windows.Forms.TreeView treeViewDisplays;
    private System.Windows.Forms.CheckBox chkAll;
  }
}
