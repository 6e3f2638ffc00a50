/*
 * Builds a window whose command bar manager owns a single menu bar docked at the top.
 * InitializeComponent wires the manager's ExecuteCommand and UpdateCmdUI events and the form's
 * Load and FormClosing events to the handlers here. Only OnExecuteCommand acts, by opening the
 * manager's customize dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BCGSoft.ControlBars;
using BCGSoft.Controls.TabStrip;
using BCGSoft.Visualization;
using BCGSoft.Shared;

namespace priberel.Forms
{
	/// <summary>
	/// Test window hosting a command bar manager with a menu bar.
	/// </summary>
	public class TestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private BCGSoft.ControlBars.CommandBarManager commandBarManager1;
		private BCGSoft.ControlBars.MenuBar menuBar1;
		
		/// <summary>
		/// InitializeComponent must run before any handler fires, since it creates
		/// commandBarManager1, which OnExecuteCommand reads.
		/// </summary>
		public TestForm()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
		}

		void OnExecuteCommand ( object sender, BCGSoft.Controls.Shared.ExecuteCommandEventArgs e )
		{
			// Compares against whatever CustomizeButtonID the manager holds at run time, which
			// InitializeComponent sets to -1; any other command ID falls through with no action.
			if (e.CommandID == commandBarManager1.CustomizeButtonID)
			{
				commandBarManager1.ShowCustomizeDialog();
				return;
			}
		}

		void OnUpdateCmdUIHandler	(object sender, BCGSoft.ControlBars.UpdateCmdUIEventArgs e )
		{
			
		}

		void OnLoadForm			(object sender, System.EventArgs e)
		{
		
		}

		void OnFormClosing			(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.commandBarManager1 = new BCGSoft.ControlBars.CommandBarManager();
			this.menuBar1 = new BCGSoft.ControlBars.MenuBar();
			((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// commandBarManager1
			// 
			this.commandBarManager1.AddAllCommandsEntryToCategories = false;
			this.commandBarManager1.AlwaysSortCategoryList = true;
			this.commandBarManager1.AlwaysSortCommandList = true;
			this.commandBarManager1.CommandBarEdges = ((BCGSoft.Shared.DockEdge)((((BCGSoft.Shared.DockEdge.Top | BCGSoft.Shared.DockEdge.Bottom) 
				| BCGSoft.Shared.DockEdge.Left) 
				| BCGSoft.Shared.DockEdge.Right)));
			this.commandBarManager1.CustomizeButtonID = -1;
			this.commandBarManager1.AddCustomizeButton = false;
			this.commandBarManager1.FirstUserToolbarID = ((ushort)(65280));
			this.commandBarManager1.NextButtonID = ((ushort)(0));
			this.commandBarManager1.NextToolBarID = ((ushort)(1));
			this.commandBarManager1.ParentForm = this;
			this.commandBarManager1.RecentDocumentCommandID = ((ushort)(0));
			this.commandBarManager1.VisualStyle = BCGSoft.Visualization.VisualStyle.Way2000;
			this.commandBarManager1.WindowListButtonID = -1;
			this.commandBarManager1.ExecuteCommand += new BCGSoft.Controls.Shared.ExecuteCommandEventHandler(this.OnExecuteCommand);
			this.commandBarManager1.UpdateCmdUI += new BCGSoft.ControlBars.UpdateCmdUIHandler(this.OnUpdateCmdUIHandler);
			// 
			// menuBar1
			// 
			this.menuBar1.CanBeClosed = false;
			this.menuBar1.ForceIgnoreRowHeight = false;
			this.menuBar1.HasCustomizeButton = false;
			this.menuBar1.ID = ((ushort)(0));
			this.menuBar1.IgnoreRowHeight = true;
			this.menuBar1.InternalOffset = 0;
			this.menuBar1.LayoutInfo = new BCGSoft.Design.Shared.CommandBarInfo(false, 0, BCGSoft.Shared.DockEdge.Top);
			this.menuBar1.Location = new System.Drawing.Point(0, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.NeedUpdateCommonState = true;
			this.menuBar1.ObjectArea = new System.Drawing.Rectangle(0, 0, 4, 26);
			this.menuBar1.ParentCommandBarManager = this.commandBarManager1;
			this.menuBar1.ShowAllCommands = false;
			this.menuBar1.Size = new System.Drawing.Size(292, 26);
			this.menuBar1.Text = "menuBar1";
			this.menuBar1.Wrap = true;
			// 
			// TestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "TestForm";
			this.Text = "TestForm";
			this.Load += new System.EventHandler(this.OnLoadForm);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
