namespace priberel.Forms
{
	partial class InputPrompt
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputPrompt));
			this.commandBarManager1 = new BCGSoft.ControlBars.CommandBarManager();
			this.button_ok = new System.Windows.Forms.Button();
			this.input = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// commandBarManager1
			// 
			this.commandBarManager1.AddAllCommandsEntryToCategories = false;
			this.commandBarManager1.AddCustomizeButton = false;
			this.commandBarManager1.AlwaysSortCategoryList = true;
			this.commandBarManager1.AlwaysSortCommandList = true;
			this.commandBarManager1.CommandBarEdges = ((BCGSoft.Shared.DockEdge) ((((BCGSoft.Shared.DockEdge.Left | BCGSoft.Shared.DockEdge.Top)
						| BCGSoft.Shared.DockEdge.Bottom)
						| BCGSoft.Shared.DockEdge.Right)));
			this.commandBarManager1.CustomizeButtonID = -1;
			this.commandBarManager1.FirstUserToolbarID = 65280;
			this.commandBarManager1.NextButtonID = 0;
			this.commandBarManager1.NextToolBarID = 1;
			this.commandBarManager1.ParentForm = this;
			this.commandBarManager1.RecentDocumentCommandID = 0;
			this.commandBarManager1.VisualStyle = ((BCGSoft.Visualization.VisualStyle) (((((BCGSoft.Visualization.VisualStyle.Office2003)
						| BCGSoft.Visualization.VisualStyle.VS2005)
						| BCGSoft.Visualization.VisualStyle.Explorer)
						| BCGSoft.Visualization.VisualStyle.WindowsXP)));
			this.commandBarManager1.WindowListButtonID = -1;
			this.commandBarManager1.ExecuteCommand += new BCGSoft.Controls.Shared.ExecuteCommandEventHandler(this.OnExecuteCommand);
			this.commandBarManager1.UpdateCmdUI += new BCGSoft.ControlBars.UpdateCmdUIHandler(this.OnUpdateCmdUIHandler);
			// 
			// button_ok
			// 
			this.button_ok.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.button_ok, "button_ok");
			this.button_ok.Name = "button_ok";
			this.button_ok.UseVisualStyleBackColor = true;
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			// 
			// input
			// 
			resources.ApplyResources(this.input, "input");
			this.input.Name = "input";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// InputPrompt
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (57)))), ((int) (((byte) (63)))), ((int) (((byte) (77)))));
			this.Controls.Add(this.input);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button_ok);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputPrompt";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoadForm);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private BCGSoft.ControlBars.CommandBarManager commandBarManager1;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.TextBox input;
		private System.Windows.Forms.Label label1;
	}
}
