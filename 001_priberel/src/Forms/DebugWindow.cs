/*
 * A tool window that shows the current project's controllers, system variables and timers in three
 * tabs, one row per item, and keeps each row's second column live. The constructor fills the lists
 * and subscribes to each shown item's change event; the handlers move to the UI thread with
 * BeginInvoke and find the row by its Name key. When shown, the window is placed beside
 * Program.CurrentScreen. When closed, every handler is removed and the screen's DebugWindowOpened
 * flag is cleared. Double-clicking an active device opens one protocol window per controller,
 * tracked through controller.Logger.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using priberel.AppCode;
using SharedLibrary.Devices;
using SharedLibrary.Code;
using SharedLibrary.Components;
using SharedLibrary;
using System.Threading;
using System.Globalization;

namespace priberel.Forms
{
	public class DebugWindow : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private BCGSoft.ControlBars.CommandBarManager commandBarManager1;
		private BCGSoft.Controls.TabStrip.TabControlEx tabControlEx1;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel1;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel2;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel3;
		private BCGSoft.Controls.TabStrip.TabItem tabItem1;
		private BCGSoft.Controls.TabStrip.TabItem tabItem2;
		private BCGSoft.Controls.TabStrip.TabItem tabItem3;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel4;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel5;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel6;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel7;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel8;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel9;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnStatus;
		private System.Windows.Forms.ListView listViewVariables;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView listViewTimers;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ListView listViewDevices;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel10;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel11;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel12;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel13;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel14;
		private BCGSoft.Controls.TabStrip.TabbedPanel tabbedPanel15;
		private BCGSoft.Localization.Localizer localizer1;


		public DebugWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			#region Language
			// The culture comes from settings and is set on this thread after InitializeComponent,
			// so designer resources were applied under the previous culture. Culture-dependent
			// formatting done later on this thread, such as number formatting in the
			// Value.ToString calls below, uses the new one.
			Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Language);
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			#endregion

			tabControlEx1.Dock = DockStyle.Fill;
			// Replaces the labels that InitializeComponent set as literals on the three tabs.
			InitBCGText(); 

			#region fill listViewDevices
			// InitializeComponent adds two items from resources to each list; clearing removes
			// them before the real rows are added.
			listViewDevices.Items.Clear();
			listViewVariables.Items.Clear();
			listViewTimers.Items.Clear();

			for(int i = 0; i < Program.CurrentProject.Controllers.Count; i++)
			{
				ConnectionController controller = Program.CurrentProject.Controllers[i];
				// Controllers of type LAN4, IEC or MODBUS get no row and no subscription, so their
				// state changes never reach this window.
				if(controller.DeviceType != DeviceProtocolType.LAN4 && controller.DeviceType != DeviceProtocolType.IEC && controller.DeviceType != DeviceProtocolType.MODBUS)
				{
                    string activePort = controller.ConnectionText;
					ListViewItem item = new ListViewItem(new string[]{controller.Name, activePort});
                    // The key given to Name must equal the name the event later passes, because
                    // the handlers look up rows with Items[name].
                    item.Name = controller.Name;
                    if (!controller.IsActive)
                    {
                        // Gray marks a controller the double-click handler will ignore, since it
                        // opens protocol windows only for active controllers.
                        item.ForeColor = Color.Gray;
                    }

                    // Subscriptions made here stay on the controller until DebugWindow_FormClosed
                    // removes them.
                    controller.ConnectionStateChangedEvent += new ConnectionController.ConnectionStateChanged(controller_ConnectionStateChangedEvent);
					listViewDevices.Items.Add(item);
				}
			}
			#endregion

			#region fill listViewVariables
			foreach(SystemVariable variable in Program.CurrentProject.Properties.SystemVariables)
			{
				ListViewItem vi = new ListViewItem(new string[] {variable.Name, variable.Value.ToString()});
				vi.Name = variable.Name;
				variable.ValueChangedEvent += new SharedLibrary.Code.SystemVariable.ValueChanged(var_ValueChangedEvent);
				listViewVariables.Items.Add(vi);
			}
			#endregion

			#region fill listViewTimers
			foreach(IxvaraTimer timer in Program.CurrentProject.Properties.Timers)
			{
				ListViewItem t = new ListViewItem(new string[] {timer.Name,timer.Status});
				t.Name = timer.Name;
				timer.StatusChangedEvent += new SharedLibrary.Code.IxvaraTimer.StatusChanged(timer_StatusChangedEvent);
				listViewTimers.Items.Add(t);
			}
			#endregion

            // The form and the devices tab use the same help topic ID; the other two tabs get
            // their own through their panels.
            Program.HelpProvider.SetHelpKeyword(this, "100040");
            Program.HelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            Program.HelpProvider.SetHelpKeyword(tabItem1.RelatedControl, "100040");
            Program.HelpProvider.SetHelpNavigator(tabItem1.RelatedControl, HelpNavigator.TopicId);
            Program.HelpProvider.SetHelpKeyword(tabItem2.RelatedControl, "100041");
            Program.HelpProvider.SetHelpNavigator(tabItem2.RelatedControl, HelpNavigator.TopicId);
            Program.HelpProvider.SetHelpKeyword(tabItem3.RelatedControl, "100042");
            Program.HelpProvider.SetHelpNavigator(tabItem3.RelatedControl, HelpNavigator.TopicId);
		}

		void InitBCGText()
		{
			this.tabItem1.Label = RM.GetString("DEVICES");
			this.tabItem2.Label = RM.GetString("VARIABLES");
			this.tabItem3.Label = RM.GetString("TIMERS");
		}

		/// <summary>
		/// Controller events may arrive on another thread. BeginInvoke queues the same call on the
		/// UI thread and returns at once, so the raising thread does not wait for the list to
		/// repaint.
		/// </summary>
		void controller_ConnectionStateChangedEvent(string name, string connectionState)
		{
			if (InvokeRequired)
			{
                BeginInvoke((MethodInvoker)(() => controller_ConnectionStateChangedEvent(name, connectionState)));
				return;
			}
			// Column 1 holds the connection text; column 0 is the controller name.
			listViewDevices.Items[name].SubItems[1].Text = connectionState;
		}

		/// <summary>
		/// Same thread handoff as the controller handler, for timer status text.
		/// </summary>
		void timer_StatusChangedEvent(string name, string status)
		{
			if (InvokeRequired)
			{
                BeginInvoke((MethodInvoker)(() => timer_StatusChangedEvent(name, status)));
				return;
			}
			this.listViewTimers.Items[name].SubItems[1].Text = status;
		}

		/// <summary>
		/// Same thread handoff; the new value is shown as its ToString text.
		/// </summary>
		void var_ValueChangedEvent(string name, object value)
		{
			if (InvokeRequired)
			{
                BeginInvoke((MethodInvoker)(() => var_ValueChangedEvent(name, value)));
				return;
			}
			this.listViewVariables.Items[name].SubItems[1].Text = value.ToString();
		}

		private void DebugWindow_Shown(object sender, System.EventArgs e)
		{
			// If the window will not fit to the right of the screen, it is pushed inside the
			// virtual screen. Example: screen at X=0, 1024 wide, debug window 300 wide, virtual
			// screen 1280 wide: 0+1024+300=1324 > 1280, so X becomes 1280-300=980 and the window
			// overlaps the screen at 85% opacity. Otherwise it sits at X=1024, fully opaque.
			if(Program.CurrentScreen.Location.X + Program.CurrentScreen.Size.Width + Program.DebugWindow.Size.Width > SystemInformation.VirtualScreen.Width)
			{
				Program.DebugWindow.Location = new System.Drawing.Point(SystemInformation.VirtualScreen.Width - Program.DebugWindow.Size.Width, Program.CurrentScreen.Location.Y);
				Program.DebugWindow.Opacity = 0.85;
			}
			else
			{
				Program.DebugWindow.Location = new System.Drawing.Point(Program.CurrentScreen.Location.X + Program.CurrentScreen.Size.Width, Program.CurrentScreen.Location.Y);	
				Program.DebugWindow.Opacity = 1.0;
			}
			Program.DebugWindow.BringToFront();
			// Opens on the devices tab, although the designer marks the variables tab as selected.
			tabControlEx1.SelectedIndex = 0;
		}

		/// <summary>
		/// Removing the handlers stops the sources from holding this closed form and from queuing
		/// updates to its controls. The loop covers all controllers, including the types that were
		/// never subscribed; removing an absent handler has no effect.
		/// </summary>
		private void DebugWindow_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			foreach(ConnectionController controller in Program.CurrentProject.Controllers)
			{
				controller.ConnectionStateChangedEvent -= new ConnectionController.ConnectionStateChanged(controller_ConnectionStateChangedEvent);
			}
			foreach(SystemVariable variable in Program.CurrentProject.Properties.SystemVariables)
			{
				variable.ValueChangedEvent -= new SharedLibrary.Code.SystemVariable.ValueChanged(var_ValueChangedEvent);
			}
			foreach(IxvaraTimer timer in Program.CurrentProject.Properties.Timers)
			{
				timer.StatusChangedEvent -= new SharedLibrary.Code.IxvaraTimer.StatusChanged(timer_StatusChangedEvent);
			}
			if (Program.CurrentScreen != null)
			{
				Program.CurrentScreen.DebugWindowOpened = false;
			}
		}

		private void listViewDevices_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.listViewDevices.SelectedItems.Count > 0)
			{
				try
				{
					// The row text is the controller name, and the first controller with that name
					// is used.
					string name = this.listViewDevices.SelectedItems[0].Text;
					ConnectionController controller = null;
					foreach(ConnectionController cc in Program.CurrentProject.Controllers)
					{
						if(cc.Name == name)
						{
							controller = cc;
							break;
						}
					}
					if(controller != null)
					{
						if(controller.IsActive)
						{
							// Logger being null means no protocol window is open for this
							// controller; otherwise the existing one is brought forward, so there
							// is at most one per controller.
							if(controller.Logger == null)
							{
								DebugWindowDeviceProtocol win = new DebugWindowDeviceProtocol(controller); 
								// The new window takes TopMost from settings and its opacity from
								// the debug window, so it matches when placed over the screen.
								win.TopMost = Program.MySettings.TopMost;
                                controller.Logger = win;
								win.Opacity = Program.DebugWindow.Opacity;
								// Cascades windows by 20 pixels each: the third one opened is
								// placed 60 pixels right and down from this form. The counter is
								// not decremented here.
								Program.OpenedProtocolWindows++;
                                int offset = Program.OpenedProtocolWindows * 20;
                                win.Location = new Point(this.Location.X + offset, this.Location.Y + offset);
								win.Show(this);
							}
							else
							{
                                controller.Logger.BringToFront();
							}
						}
					}
				}
				catch(Exception ex)
				{
					// Failures while opening the window are written to the log with the stack
					// trace, not shown to the user.
					Program.WriteLog("DebugWindow.listViewDevices_DoubleClick: " + ex.Message + "\r\n" + ex.StackTrace);
				}
			}
		}

		private void OnExecuteCommand(object sender, BCGSoft.Controls.Shared.ExecuteCommandEventArgs e)
		{
			// Only the customize command is handled; all other command IDs are ignored.
			if (e.CommandID == this.commandBarManager1.CustomizeButtonID)
			{
				this.commandBarManager1.ShowCustomizeDialog();
			}
		}

		private void OnUpdateCmdUIHandler(object sender, BCGSoft.ControlBars.UpdateCmdUIEventArgs e)
		{
        }

		private void OnLoadForm(object sender, System.EventArgs e)
		{
			
		}

		private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The screen is brought to the front while this window is still closing, before
			// FormClosed runs.
			if (Program.CurrentScreen != null)
			{
				Program.CurrentScreen.BringToFront();
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugWindow));
            this.commandBarManager1 = new BCGSoft.ControlBars.CommandBarManager();
            this.tabControlEx1 = new BCGSoft.Controls.TabStrip.TabControlEx();
            this.tabbedPanel1 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.tabbedPanel2 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.listViewVariables = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tabbedPanel3 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.listViewTimers = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabItem1 = new BCGSoft.Controls.TabStrip.TabItem();
            this.tabItem2 = new BCGSoft.Controls.TabStrip.TabItem();
            this.tabItem3 = new BCGSoft.Controls.TabStrip.TabItem();
            this.tabbedPanel4 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel5 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel6 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel7 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel8 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel9 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel10 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel11 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel12 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel13 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel14 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.tabbedPanel15 = new BCGSoft.Controls.TabStrip.TabbedPanel();
            this.localizer1 = new BCGSoft.Localization.Localizer();
            ((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlEx1)).BeginInit();
            this.tabControlEx1.SuspendLayout();
            this.tabbedPanel1.SuspendLayout();
            this.tabbedPanel2.SuspendLayout();
            this.tabbedPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // commandBarManager1
            // 
            this.commandBarManager1.AddAllCommandsEntryToCategories = false;
            this.commandBarManager1.AddCustomizeButton = false;
            this.commandBarManager1.AlwaysSortCategoryList = true;
            this.commandBarManager1.AlwaysSortCommandList = true;
            this.commandBarManager1.CommandBarEdges = ((BCGSoft.Shared.DockEdge)(((BCGSoft.Shared.DockEdge.Top | BCGSoft.Shared.DockEdge.Bottom) 
            | BCGSoft.Shared.DockEdge.Custom)));
            this.commandBarManager1.CustomizeButtonID = -1;
            this.commandBarManager1.FirstUserToolbarID = ((ushort)(65280));
            this.commandBarManager1.NextButtonID = 0;
            this.commandBarManager1.NextToolBarID = 1;
            this.commandBarManager1.ParentForm = this;
            this.commandBarManager1.RecentDocumentCommandID = 0;
            this.commandBarManager1.VisualStyle = BCGSoft.Visualization.VisualStyle.VS2005;
            this.commandBarManager1.WindowListButtonID = -1;
            this.commandBarManager1.ExecuteCommand += new BCGSoft.Controls.Shared.ExecuteCommandEventHandler(this.OnExecuteCommand);
            this.commandBarManager1.UpdateCmdUI += new BCGSoft.ControlBars.UpdateCmdUIHandler(this.OnUpdateCmdUIHandler);
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.AccessibleDescription = null;
            this.tabControlEx1.AccessibleName = null;
            this.tabControlEx1.ActiveControl = this.tabbedPanel2;
            this.tabControlEx1.ActiveTabBold = false;
            this.tabControlEx1.AlwaysCalcSizeForBoldFont = false;
            resources.ApplyResources(this.tabControlEx1, "tabControlEx1");
            this.tabControlEx1.BackgroundImage = null;
            this.tabControlEx1.CenterItemContentIfExtraSize = false;
            this.tabControlEx1.ControlAreaBorderColor = System.Drawing.Color.Empty;
            this.tabControlEx1.ControlAreaBorderSize = new System.Windows.Forms.Padding(1);
            this.tabControlEx1.Controls.Add(this.tabbedPanel1);
            this.tabControlEx1.Controls.Add(this.tabbedPanel2);
            this.tabControlEx1.Controls.Add(this.tabbedPanel3);
            this.tabControlEx1.DrawControlAreaBorder = false;
            this.tabControlEx1.FixedItemSize = 90;
            this.tabControlEx1.Font = null;
            this.tabControlEx1.Layout = BCGSoft.Controls.TabStrip.TabStripLayout.ControlPanel;
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.RightImageMargin = 1;
            this.tabControlEx1.Style = BCGSoft.Shared.TabStripStyle.OutlookLike;
            this.tabControlEx1.TabAreaPadding = new System.Windows.Forms.Padding(2, 2, 0, 1);
            this.tabControlEx1.TabCollection.AddRange(new BCGSoft.Controls.TabStrip.TabItem[] {
            this.tabItem1,
            this.tabItem2,
            this.tabItem3});
            this.tabControlEx1.TabItemPadding = new System.Windows.Forms.Padding(3, 2, 1, 2);
            this.tabControlEx1.TabStripAlignment = System.Windows.Forms.DockStyle.Top;
            this.tabControlEx1.TextMargin = 2;
            this.tabControlEx1.UseGlobalVisualManager = true;
            this.tabControlEx1.VisualStyle = BCGSoft.Visualization.VisualStyle.VS2005;
            // 
            // tabbedPanel1
            // 
            this.tabbedPanel1.AccessibleDescription = null;
            this.tabbedPanel1.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel1, "tabbedPanel1");
            this.tabbedPanel1.BackgroundImage = null;
            this.tabbedPanel1.Controls.Add(this.listViewDevices);
            this.tabbedPanel1.Font = null;
            this.tabbedPanel1.Name = "tabbedPanel1";
            // 
            // listViewDevices
            // 
            this.listViewDevices.AccessibleDescription = null;
            this.listViewDevices.AccessibleName = null;
            resources.ApplyResources(this.listViewDevices, "listViewDevices");
            this.listViewDevices.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(63)))), ((int)(((byte)(77)))));
            this.listViewDevices.BackgroundImage = null;
            this.listViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnStatus});
            this.listViewDevices.Font = null;
            this.listViewDevices.ForeColor = System.Drawing.Color.White;
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewDevices.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewDevices.Items1")))});
            this.listViewDevices.MultiSelect = false;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.listViewDevices.DoubleClick += new System.EventHandler(this.listViewDevices_DoubleClick);
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnStatus
            // 
            resources.ApplyResources(this.columnStatus, "columnStatus");
            // 
            // tabbedPanel2
            // 
            this.tabbedPanel2.AccessibleDescription = null;
            this.tabbedPanel2.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel2, "tabbedPanel2");
            this.tabbedPanel2.BackgroundImage = null;
            this.tabbedPanel2.Controls.Add(this.listViewVariables);
            this.tabbedPanel2.Font = null;
            this.tabbedPanel2.Name = "tabbedPanel2";
            // 
            // listViewVariables
            // 
            this.listViewVariables.AccessibleDescription = null;
            this.listViewVariables.AccessibleName = null;
            resources.ApplyResources(this.listViewVariables, "listViewVariables");
            this.listViewVariables.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(63)))), ((int)(((byte)(77)))));
            this.listViewVariables.BackgroundImage = null;
            this.listViewVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewVariables.Font = null;
            this.listViewVariables.ForeColor = System.Drawing.Color.White;
            this.listViewVariables.FullRowSelect = true;
            this.listViewVariables.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewVariables.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewVariables.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewVariables.Items1")))});
            this.listViewVariables.MultiSelect = false;
            this.listViewVariables.Name = "listViewVariables";
            this.listViewVariables.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewVariables.UseCompatibleStateImageBehavior = false;
            this.listViewVariables.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // tabbedPanel3
            // 
            this.tabbedPanel3.AccessibleDescription = null;
            this.tabbedPanel3.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel3, "tabbedPanel3");
            this.tabbedPanel3.BackgroundImage = null;
            this.tabbedPanel3.Controls.Add(this.listViewTimers);
            this.tabbedPanel3.Font = null;
            this.tabbedPanel3.Name = "tabbedPanel3";
            // 
            // listViewTimers
            // 
            this.listViewTimers.AccessibleDescription = null;
            this.listViewTimers.AccessibleName = null;
            resources.ApplyResources(this.listViewTimers, "listViewTimers");
            this.listViewTimers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(63)))), ((int)(((byte)(77)))));
            this.listViewTimers.BackgroundImage = null;
            this.listViewTimers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.listViewTimers.Font = null;
            this.listViewTimers.ForeColor = System.Drawing.Color.White;
            this.listViewTimers.FullRowSelect = true;
            this.listViewTimers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewTimers.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewTimers.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewTimers.Items1")))});
            this.listViewTimers.MultiSelect = false;
            this.listViewTimers.Name = "listViewTimers";
            this.listViewTimers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewTimers.UseCompatibleStateImageBehavior = false;
            this.listViewTimers.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // tabItem1
            // 
            this.tabItem1.ColorBack = System.Drawing.Color.Empty;
            this.tabItem1.ComponentName = "tabItem1";
            this.tabItem1.ImageLeft = ((System.Drawing.Image)(resources.GetObject("tabItem1.ImageLeft")));
            this.tabItem1.ImageRight = null;
            this.tabItem1.Label = "Geräte";
            this.tabItem1.RelatedControl = this.tabbedPanel1;
            this.tabItem1.TextFromControl = true;
            this.tabItem1.TransparentColor = System.Drawing.Color.Empty;
            // 
            // tabItem2
            // 
            this.tabItem2.ColorBack = System.Drawing.Color.Empty;
            this.tabItem2.ComponentName = "tabItem2";
            this.tabItem2.ImageLeft = ((System.Drawing.Image)(resources.GetObject("tabItem2.ImageLeft")));
            this.tabItem2.ImageRight = null;
            this.tabItem2.Label = "Variablen";
            this.tabItem2.RelatedControl = this.tabbedPanel2;
            this.tabItem2.Selected = true;
            this.tabItem2.TextFromControl = true;
            this.tabItem2.TransparentColor = System.Drawing.Color.Empty;
            // 
            // tabItem3
            // 
            this.tabItem3.ColorBack = System.Drawing.Color.Empty;
            this.tabItem3.ComponentName = "tabItem3";
            this.tabItem3.ImageLeft = ((System.Drawing.Image)(resources.GetObject("tabItem3.ImageLeft")));
            this.tabItem3.ImageRight = null;
            this.tabItem3.Label = "Zeitgeber";
            this.tabItem3.RelatedControl = this.tabbedPanel3;
            this.tabItem3.TextFromControl = true;
            this.tabItem3.TransparentColor = System.Drawing.Color.Empty;
            // 
            // tabbedPanel4
            // 
            this.tabbedPanel4.AccessibleDescription = null;
            this.tabbedPanel4.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel4, "tabbedPanel4");
            this.tabbedPanel4.BackgroundImage = null;
            this.tabbedPanel4.Font = null;
            this.tabbedPanel4.Name = "tabbedPanel4";
            // 
            // tabbedPanel5
            // 
            this.tabbedPanel5.AccessibleDescription = null;
            this.tabbedPanel5.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel5, "tabbedPanel5");
            this.tabbedPanel5.BackgroundImage = null;
            this.tabbedPanel5.Font = null;
            this.tabbedPanel5.Name = "tabbedPanel5";
            // 
            // tabbedPanel6
            // 
            this.tabbedPanel6.AccessibleDescription = null;
            this.tabbedPanel6.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel6, "tabbedPanel6");
            this.tabbedPanel6.BackgroundImage = null;
            this.tabbedPanel6.Font = null;
            this.tabbedPanel6.Name = "tabbedPanel6";
            // 
            // tabbedPanel7
            // 
            this.tabbedPanel7.AccessibleDescription = null;
            this.tabbedPanel7.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel7, "tabbedPanel7");
            this.tabbedPanel7.BackgroundImage = null;
            this.tabbedPanel7.Font = null;
            this.tabbedPanel7.Name = "tabbedPanel7";
            // 
            // tabbedPanel8
            // 
            this.tabbedPanel8.AccessibleDescription = null;
            this.tabbedPanel8.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel8, "tabbedPanel8");
            this.tabbedPanel8.BackgroundImage = null;
            this.tabbedPanel8.Font = null;
            this.tabbedPanel8.Name = "tabbedPanel8";
            // 
            // tabbedPanel9
            // 
            this.tabbedPanel9.AccessibleDescription = null;
            this.tabbedPanel9.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel9, "tabbedPanel9");
            this.tabbedPanel9.BackgroundImage = null;
            this.tabbedPanel9.Font = null;
            this.tabbedPanel9.Name = "tabbedPanel9";
            // 
            // tabbedPanel10
            // 
            this.tabbedPanel10.AccessibleDescription = null;
            this.tabbedPanel10.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel10, "tabbedPanel10");
            this.tabbedPanel10.BackgroundImage = null;
            this.tabbedPanel10.Font = null;
            this.tabbedPanel10.Name = "tabbedPanel10";
            // 
            // tabbedPanel11
            // 
            this.tabbedPanel11.AccessibleDescription = null;
            this.tabbedPanel11.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel11, "tabbedPanel11");
            this.tabbedPanel11.BackgroundImage = null;
            this.tabbedPanel11.Font = null;
            this.tabbedPanel11.Name = "tabbedPanel11";
            // 
            // tabbedPanel12
            // 
            this.tabbedPanel12.AccessibleDescription = null;
            this.tabbedPanel12.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel12, "tabbedPanel12");
            this.tabbedPanel12.BackgroundImage = null;
            this.tabbedPanel12.Font = null;
            this.tabbedPanel12.Name = "tabbedPanel12";
            // 
            // tabbedPanel13
            // 
            this.tabbedPanel13.AccessibleDescription = null;
            this.tabbedPanel13.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel13, "tabbedPanel13");
            this.tabbedPanel13.BackgroundImage = null;
            this.tabbedPanel13.Font = null;
            this.tabbedPanel13.Name = "tabbedPanel13";
            // 
            // tabbedPanel14
            // 
            this.tabbedPanel14.AccessibleDescription = null;
            this.tabbedPanel14.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel14, "tabbedPanel14");
            this.tabbedPanel14.BackgroundImage = null;
            this.tabbedPanel14.Font = null;
            this.tabbedPanel14.Name = "tabbedPanel14";
            // 
            // tabbedPanel15
            // 
            this.tabbedPanel15.AccessibleDescription = null;
            this.tabbedPanel15.AccessibleName = null;
            resources.ApplyResources(this.tabbedPanel15, "tabbedPanel15");
            this.tabbedPanel15.BackgroundImage = null;
            this.tabbedPanel15.Font = null;
            this.tabbedPanel15.Name = "tabbedPanel15";
            // 
            // DebugWindow
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(63)))), ((int)(((byte)(77)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.tabControlEx1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoadForm);
            this.Shown += new System.EventHandler(this.DebugWindow_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DebugWindow_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.commandBarManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlEx1)).EndInit();
            this.tabControlEx1.ResumeLayout(false);
            this.tabbedPanel1.ResumeLayout(false);
            this.tabbedPanel2.ResumeLayout(false);
            this.tabbedPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		
	}
}
