/*
 * Hosts a WFProject in a window sized from the project's resolution and reshapes that window from
 * the global Program.MySettings. Callers on any thread call UpdateSettings, which queues
 * UpdateSettingsMethod onto the form's UI thread. That method then applies taskbar visibility,
 * opacity, window state, position, topmost, frame and cursor. The cursorHidden flag carries state
 * between calls so that a change to the cursor setting acts only once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Helper;
using BCG = System.Windows.Forms;
using AxShockwaveFlashObjects;
using MySql.Data.MySqlClient;

namespace priberel.Forms
{
	public class IxvaraScreenWF : IxvaraScreenBase
	{
		private delegate void UpdateSettingsDelegateType();
		
		UpdateSettingsDelegateType UpdateSettingsDelegate;

		private WFProject project;
		
		private bool cursorHidden;
		
		private System.ComponentModel.IContainer components;
		
		public IxvaraScreenWF(WFProject proj) : base( proj.Properties.Resolution )
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			
			UpdateSettingsDelegate = new UpdateSettingsDelegateType(UpdateSettingsMethod);
			
			this.project = proj;
			
			// Reading Handle creates the window handle now, so UpdateSettings can BeginInvoke
			// before the form is shown; BeginInvoke throws when no handle exists.
			IntPtr h = this.Handle; // NOTE force handle initializing
			
			this.Text = proj.Properties.Name;
		}
		
		public override ViewerProject ParentProject {
			get { return this.project; }
		}
		
		public WFProject ParentProjectWF {
			get { return this.project; }
		}
		
		public override void UpdateSettings()
		{
			this.BeginInvoke(UpdateSettingsDelegate);
		}
		
		private void UpdateSettingsMethod()
		{
			if(Program.MySettings.HideTaskbar)
				Taskbar.Hide();
			else
				Taskbar.Show();
			
			this.Opacity = Program.MySettings.ScreenOpacity;
			
			if(Program.MySettings.ScreenFullscreen) {
				this.WindowState = FormWindowState.Maximized;
			}else{
				this.WindowState = FormWindowState.Normal;
				this.StartPosition = FormStartPosition.Manual;
				
				// Centers the form on the primary screen: a 1920x1080 screen and an 800x600 form
				// give (560, 240). Any other mode leaves Location unchanged.
				if(Program.MySettings.LocationMode == ProjectLocationMode.Centered)
				{
					this.Location = new Point( Screen.PrimaryScreen.Bounds.Width/2 - this.Width/2,
					                          Screen.PrimaryScreen.Bounds.Height/2 - this.Height/2 );
				}
				else if(Program.MySettings.LocationMode == ProjectLocationMode.TopLeft)
				{
					this.Location = new Point( 0, 0 );
				}
				else if(Program.MySettings.LocationMode == ProjectLocationMode.UserDefined)
				{
					this.Location = Program.MySettings.ProjectLocation;
				}
			}
			
			this.TopMost = Program.MySettings.TopMost;
			
			if(this.WindowState == FormWindowState.Minimized)
			{
				this.ShowInTaskbar = true;
			}else{
				this.ShowInTaskbar = Program.MySettings.ShowInTaskBar;
			}
			
			if(Program.MySettings.ShowFrame) {
				this.FormBorderStyle = BCG.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = true;
			}else{
				this.FormBorderStyle = FormBorderStyle.None;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
			}
			
			// Cursor.Hide and Cursor.Show keep a system count, so the flag stops repeated updates
			// from stacking hides that a single Show would not undo.
			if(Program.MySettings.HideCursor) {
				if(!cursorHidden) { Cursor.Hide(); cursorHidden = true; }
			} else if(cursorHidden) {
				Cursor.Show();
				cursorHidden = false;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			// The container is released only on explicit disposal, not from a finalizer.
			if(disposing)
				if(components != null) components.Dispose();
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = BCG.AutoScaleMode.Font;
			this.Text = "IxvaraScreenWF";
		}
	}
}
