namespace priberel.Forms
{
    partial class DebugWindowDeviceProtocol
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugWindowDeviceProtocol));
            this.commandBarManager1 = new BCGSoft.ControlBars.CommandBarManager();
            this.tabControlEx1 = new BCGSoft.Controls.TabStrip.TabControlEx();
            this.tabbedPanel2 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.txtReceived = new System.Windows.Forms.TextBox();
            this.tabbedPanel1 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.txtSent = new System.Windows.Forms.TextBox();
            this.tabItem1 = new BCGSoft.Controls.TabStrip.TabItem();
            this.tabItem2 = new BCGSoft.Controls.TabStrip.TabItem();
            this.tabbedPanel3 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel4 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel5 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel6 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel7 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.chkAsciiMode = new SharedLibrary.Controls.MyCheckbox();
            this.chkActive = new SharedLibrary.Controls.MyCheckbox();
            ((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlEx1)).BeginInit();
            this.tabControlEx1.SuspendLayout();
            this.tabbedPanel2.SuspendLayout();
            this.tabbedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // commandBarManager1
            // 
            this.commandBarManager1.AddAllCommandsEntryToCategories = false;
            this.commandBarManager1.AddCustomizeButton = false;
            this.commandBarManager1.AlwaysSortCategoryList = true;
            this.commandBarManager1.AlwaysSortCommandList = true;
            this.commandBarManager1.CommandBarEdges = ((BCGSoft.Shared.DockEdge)(15));
            this.commandBarManager1.CustomizeButtonID = -1;
            this.commandBarManager1.FirstUserToolbarID = 65280;
            this.commandBarManager1.NextButtonID = 0;
            this.commandBarManager1.NextToolBarID = 1;
            this.commandBarManager1.ParentForm = this;
            this.commandBarManager1.RecentDocumentCommandID = 0;
            this.commandBarManager1.VisualStyle = ((BCGSoft.Visualization.VisualStyle)(11));
            this.commandBarManager1.WindowListButtonID = -1;
            this.commandBarManager1.ExecuteCommand += new BCGSoft.Controls.Shared.ExecuteCommandEventHandler(this.OnExecuteCommand);
            this.commandBarManager1.UpdateCmdUI += new BCGSoft.ControlBars.UpdateCmdUIHandler(this.OnUpdateCmdUIHandler);
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.ActiveControl = this.tabbedPanel1;
            this.tabControlEx1.ActiveTabBold = false;
            this.tabControlEx1.AlwaysCalcSizeForBoldFont = false;
            resources.ApplyResources(this.tabControlEx1, "tabControlEx1");
            this.tabControlEx1.CenterItemContentIfExtraSize = false;
            this.tabControlEx1.ControlAreaBorderColor = System.Drawing.Color.Empty;
            this.tabControlEx1.ControlAreaBorderSize = new System.Windows.Forms.Padding(1);
            this.tabControlEx1.Controls.Add(this.tabbedPanel1);
            this.tabControlEx1.Controls.Add(this.tabbedPanel2);
            this.tabControlEx1.DrawControlAreaBorder = false;
            this.tabControlEx1.FixedItemSize = 60;
            this.tabControlEx1.Layout = ((BCGSoft.Controls.TabStrip.TabStripLayout)(0));
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.RightImageMargin = 1;
            this.tabControlEx1.Style = ((BCGSoft.Shared.TabStripStyle)(8));
            this.tabControlEx1.TabAreaPadding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            ((BCGSoft.Shared.CollectionWithEvents)this.tabControlEx1.TabCollection).Add(this.tabItem1);
            ((BCGSoft.Shared.CollectionWithEvents)this.tabControlEx1.TabCollection).Add(this.tabItem2);
            this.tabControlEx1.TabItemPadding = new System.Windows.Forms.Padding(3, 2, 1, 2);
            this.tabControlEx1.TabStripAlignment = System.Windows.Forms.DockStyle.Top;
            this.tabControlEx1.TextMargin = 2;
            this.tabControlEx1.UseGlobalVisualManager = true;
            this.tabControlEx1.VisualStyle = ((BCGSoft.Visualization.VisualStyle)(11));
            // 
            // tabbedPanel2
            // 
            this.tabbedPanel2.Controls.Add(this.txtReceived);
            resources.ApplyResources(this.tabbedPanel2, "tabbedPanel2");
            this.tabbedPanel2.Name = "tabbedPanel2";
            // 
            // txtReceived
            // 
            this.txtReceived.BackColor = System.Drawing.Color.FromArgb(57, 63, 77);
            this.txtReceived.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtReceived, "txtReceived");
            this.txtReceived.ForeColor = System.Drawing.Color.White;
            this.txtReceived.Name = "txtReceived";
            // 
            // tabbedPanel1
            // 
            this.tabbedPanel1.Controls.Add(this.txtSent);
            resources.ApplyResources(this.tabbedPanel1, "tabbedPanel1");
            this.tabbedPanel1.Name = "tabbedPanel1";
            // 
            // txtSent
            // 
            this.txtSent.BackColor = System.Drawing.Color.FromArgb(57, 63, 77);
            this.txtSent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtSent, "txtSent");
            this.txtSent.ForeColor = System.Drawing.Color.White;
            this.txtSent.Name = "txtSent";
            // 
            // tabItem1
            // 
            this.tabItem1.ColorBack = System.Drawing.Color.Empty;
            this.tabItem1.ComponentName = "tabItem1";
            this.tabItem1.ImageLeft = ((System.Drawing.Image)(resources.GetObject("tabItem1.ImageLeft")));
            this.tabItem1.ImageRight = null;
            this.tabItem1.Label = "Gesendet";
            this.tabItem1.RelatedControl = this.tabbedPanel1;
            this.tabItem1.Selected = true;
            this.tabItem1.TextFromControl = true;
            this.tabItem1.TransparentColor = System.Drawing.Color.Empty;
            // 
            // tabItem2
            // 
            this.tabItem2.ColorBack = System.Drawing.Color.Empty;
            this.tabItem2.ComponentName = "tabItem2";
            this.tabItem2.ImageLeft = ((System.Drawing.Image)(resources.GetObject("tabItem2.ImageLeft")));
            this.tabItem2.ImageRight = null;
            this.tabItem2.Label = "Empfangen";
            this.tabItem2.RelatedControl = this.tabbedPanel2;
            this.tabItem2.TextFromControl = true;
            this.tabItem2.TransparentColor = System.Drawing.Color.Empty;
            // 
            // tabbedPanel3
            // 
            resources.ApplyResources(this.tabbedPanel3, "tabbedPanel3");
            this.tabbedPanel3.Name = "tabbedPanel3";
            // 
            // tabbedPanel4
            // 
            resources.ApplyResources(this.tabbedPanel4, "tabbedPanel4");
            this.tabbedPanel4.Name = "tabbedPanel4";
            // 
            // tabbedPanel5
            // 
            resources.ApplyResources(this.tabbedPanel5, "tabbedPanel5");
            this.tabbedPanel5.Name = "tabbedPanel5";
            // 
            // tabbedPanel6
            // 
            resources.ApplyResources(this.tabbedPanel6, "tabbedPanel6");
            this.tabbedPanel6.Name = "tabbedPanel6";
            // 
            // tabbedPanel7
            // 
            resources.ApplyResources(this.tabbedPanel7, "tabbedPanel7");
            this.tabbedPanel7.Name = "tabbedPanel7";
            // 
            // chkAsciiMode
            // 
            this.chkAsciiMode.BackColor = System.Drawing.Color.Transparent;
            this.chkAsciiMode.Checked = true;
            this.chkAsciiMode.CheckedImage = ((System.Drawing.Image)(resources.GetObject("chkAsciiMode.CheckedImage")));
            resources.ApplyResources(this.chkAsciiMode, "chkAsciiMode");
            this.chkAsciiMode.Name = "chkAsciiMode";
            this.chkAsciiMode.UncheckedImage = ((System.Drawing.Image)(resources.GetObject("chkAsciiMode.UncheckedImage")));
            this.chkAsciiMode.Click += new System.EventHandler(this.chkAsciiMode_Click);
            // 
            // chkActive
            // 
            this.chkActive.BackColor = System.Drawing.Color.Transparent;
            this.chkActive.Checked = true;
            this.chkActive.CheckedImage = ((System.Drawing.Image)(resources.GetObject("chkActive.CheckedImage")));
            resources.ApplyResources(this.chkActive, "chkActive");
            this.chkActive.Name = "chkActive";
            this.chkActive.UncheckedImage = ((System.Drawing.Image)(resources.GetObject("chkActive.UncheckedImage")));
            this.chkActive.Click += new System.EventHandler(this.chkActive_Click);
            // 
            // DebugWindowDeviceProtocol
            // 
            this.BackColor = System.Drawing.Color.FromArgb(57, 63, 77);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.chkAsciiMode);
            this.Controls.Add(this.chkActive);
            this.Controls.Add(this.tabControlEx1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugWindowDeviceProtocol";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoadForm);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlEx1)).EndInit();
            this.tabControlEx1.ResumeLayout(false);
            this.tabbedPanel2.ResumeLayout(false);
            this.tabbedPanel2.PerformLayout();
            this.tabbedPanel1.ResumeLayout(false);
            this.tabbedPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private BCGSoft.ControlBars.CommandBarManager commandBarManager1;
        private BCGSoft.Controls.TabStrip.TabControlEx tabControlEx1;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel1;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel2;
        private BCGSoft.Controls.TabStrip.TabItem tabItem1;
        private BCGSoft.Controls.TabStrip.TabItem tabItem2;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel3;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel4;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel5;
        private SharedLibrary.Controls.MyCheckbox chkAsciiMode;
        private SharedLibrary.Controls.MyCheckbox chkActive;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel6;
        private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel7;
        private System.Windows.Forms.TextBox txtSent;
        private System.Windows.Forms.TextBox txtReceived;
    }
}
