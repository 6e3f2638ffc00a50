// Stand-in for the BCGSoft control library: the component that places a form's command bars, runs
// their commands through ExecuteCommand and asks UpdateCmdUI for their state, built on WinForms
// tool strips (not the vendor's code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BCGSoft.Controls.Shared;
using BCGSoft.Shared;
using BCGSoft.Visualization;

namespace BCGSoft.ControlBars
{
	public class CommandBarManager : Component, ISupportInitialize
	{
		public event ExecuteCommandEventHandler ExecuteCommand;
		public event UpdateCmdUIHandler UpdateCmdUI;

		private List<MenuBar> mBars = new List<MenuBar>();
		private Form mParentForm;
		private bool mIdleHooked;
		private int mInitializing;
		private DockEdge mCommandBarEdges = DockEdge.Left | DockEdge.Top | DockEdge.Right | DockEdge.Bottom;
		private VisualStyle mVisualStyle;
		private bool mAddCustomizeButton = true;
		private int mCustomizeButtonID = -1;
		private int mWindowListButtonID = -1;
		private ushort mRecentDocumentCommandID;
		private ushort mFirstUserToolbarID;
		private ushort mNextButtonID;
		private ushort mNextToolBarID;
		private bool mAddAllCommandsEntryToCategories;
		private bool mAlwaysSortCategoryList;
		private bool mAlwaysSortCommandList;

		/// <summary>
		/// The form whose edges hold the command bars.
		/// </summary>
		public Form ParentForm
		{
			get { return mParentForm; }
			set
			{
				if (mParentForm == value)
				{
					return;
				}
				UnhookIdle();
				if (mParentForm != null)
				{
					mParentForm.Disposed -= new EventHandler(OnParentFormDisposed);
				}
				mParentForm = value;
				if (value != null)
				{
					value.Disposed += new EventHandler(OnParentFormDisposed);
					Application.Idle += new EventHandler(OnApplicationIdle);
					mIdleHooked = true;
				}
				PlaceBars();
			}
		}

		/// <summary>
		/// Edges of the form where bars may dock; a bar asking for another edge goes to the top.
		/// </summary>
		public DockEdge CommandBarEdges
		{
			get { return mCommandBarEdges; }
			set
			{
				mCommandBarEdges = value;
				PlaceBars();
			}
		}

		/// <summary>
		/// Office2003 and VS2005 draw the bars flat with gradients, the others in the system look.
		/// </summary>
		public VisualStyle VisualStyle
		{
			get { return mVisualStyle; }
			set
			{
				mVisualStyle = value;
				foreach (MenuBar bar in mBars)
				{
					ApplyVisualStyle(bar);
				}
			}
		}

		/// <summary>
		/// Whether bars that allow it get a "Customize..." item that runs CustomizeButtonID.
		/// </summary>
		public bool AddCustomizeButton
		{
			get { return mAddCustomizeButton; }
			set
			{
				mAddCustomizeButton = value;
				foreach (MenuBar bar in mBars)
				{
					ApplyCustomizeButton(bar);
				}
			}
		}

		public int CustomizeButtonID
		{
			get { return mCustomizeButtonID; }
			set { mCustomizeButtonID = value; }
		}

		public int WindowListButtonID
		{
			get { return mWindowListButtonID; }
			set { mWindowListButtonID = value; }
		}

		public ushort RecentDocumentCommandID
		{
			get { return mRecentDocumentCommandID; }
			set { mRecentDocumentCommandID = value; }
		}

		public ushort FirstUserToolbarID
		{
			get { return mFirstUserToolbarID; }
			set { mFirstUserToolbarID = value; }
		}

		public ushort NextButtonID
		{
			get { return mNextButtonID; }
			set { mNextButtonID = value; }
		}

		public ushort NextToolBarID
		{
			get { return mNextToolBarID; }
			set { mNextToolBarID = value; }
		}

		public bool AddAllCommandsEntryToCategories
		{
			get { return mAddAllCommandsEntryToCategories; }
			set { mAddAllCommandsEntryToCategories = value; }
		}

		/// <summary>
		/// Whether the customize dialog lists the bars sorted by name.
		/// </summary>
		public bool AlwaysSortCategoryList
		{
			get { return mAlwaysSortCategoryList; }
			set { mAlwaysSortCategoryList = value; }
		}

		public bool AlwaysSortCommandList
		{
			get { return mAlwaysSortCommandList; }
			set { mAlwaysSortCommandList = value; }
		}

		public void BeginInit()
		{
			mInitializing++;
		}

		public void EndInit()
		{
			if (mInitializing > 0)
			{
				mInitializing--;
			}
			PlaceBars();
		}

		/// <summary>
		/// Lets the user show or hide the command bars of the form.
		/// </summary>
		public void ShowCustomizeDialog()
		{
			List<MenuBar> bars = new List<MenuBar>(mBars);
			if (mAlwaysSortCategoryList)
			{
				bars.Sort(delegate(MenuBar a, MenuBar b) { return string.Compare(a.Text, b.Text, StringComparison.CurrentCulture); });
			}
			using (Form dialog = new Form())
			{
				dialog.Text = "Customize";
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.MinimizeBox = false;
				dialog.MaximizeBox = false;
				dialog.ShowInTaskbar = false;
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.ClientSize = new Size(260, 220);

				CheckedListBox list = new CheckedListBox();
				list.CheckOnClick = true;
				list.SetBounds(8, 8, 244, 170);
				foreach (MenuBar bar in bars)
				{
					list.Items.Add(string.IsNullOrEmpty(bar.Text) ? bar.Name : bar.Text, bar.Visible);
				}
				list.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
				{
					// A bar that cannot be closed stays shown.
					if (!bars[e.Index].CanBeClosed)
					{
						e.NewValue = CheckState.Checked;
					}
				};

				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(96, 186, 75, 25);
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(177, 186, 75, 25);

				dialog.Controls.Add(list);
				dialog.Controls.Add(ok);
				dialog.Controls.Add(cancel);
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;

				if (dialog.ShowDialog(mParentForm) == DialogResult.OK)
				{
					for (int i = 0; i < bars.Count; i++)
					{
						bars[i].Visible = list.GetItemChecked(i);
					}
				}
			}
		}

		internal void RegisterBar(MenuBar bar)
		{
			if (!mBars.Contains(bar))
			{
				mBars.Add(bar);
				ApplyVisualStyle(bar);
				ApplyCustomizeButton(bar);
				PlaceBar(bar);
			}
		}

		internal void UnregisterBar(MenuBar bar)
		{
			mBars.Remove(bar);
		}

		/// <summary>
		/// Raises ExecuteCommand for a command run from one of the bars.
		/// </summary>
		internal void RunCommand(MenuBar bar, int commandID)
		{
			if (ExecuteCommand != null)
			{
				ExecuteCommand(bar, new ExecuteCommandEventArgs(commandID));
			}
		}

		/// <summary>
		/// Docks a bar on the edge its LayoutInfo names, once the form is known.
		/// </summary>
		internal void PlaceBar(MenuBar bar)
		{
			if (mParentForm == null || mInitializing > 0)
			{
				return;
			}
			DockEdge edge = bar.LayoutInfo != null ? bar.LayoutInfo.Edge : DockEdge.Top;
			if ((mCommandBarEdges & edge) == 0)
			{
				edge = DockEdge.Top;
			}
			if (bar.LayoutInfo != null && bar.LayoutInfo.Floating)
			{
				bar.Dock = DockStyle.None;
			}
			else
			{
				switch (edge)
				{
					case DockEdge.Left:
						bar.Dock = DockStyle.Left;
						break;
					case DockEdge.Right:
						bar.Dock = DockStyle.Right;
						break;
					case DockEdge.Bottom:
						bar.Dock = DockStyle.Bottom;
						break;
					default:
						bar.Dock = DockStyle.Top;
						break;
				}
			}
			if (bar.Parent != mParentForm)
			{
				mParentForm.Controls.Add(bar);
			}
			if (mParentForm.MainMenuStrip == null)
			{
				mParentForm.MainMenuStrip = bar;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnhookIdle();
			}
			base.Dispose(disposing);
		}

		private void PlaceBars()
		{
			foreach (MenuBar bar in mBars)
			{
				PlaceBar(bar);
			}
		}

		private void ApplyVisualStyle(MenuBar bar)
		{
			if ((mVisualStyle & (VisualStyle.Office2003 | VisualStyle.VS2005)) != 0)
			{
				bar.RenderMode = ToolStripRenderMode.Professional;
			}
			else
			{
				bar.RenderMode = ToolStripRenderMode.System;
			}
		}

		private void ApplyCustomizeButton(MenuBar bar)
		{
			ToolStripItem button = null;
			foreach (ToolStripItem item in bar.Items)
			{
				if (item.Name == "bcgCustomizeButton")
				{
					button = item;
				}
			}
			bool wanted = mAddCustomizeButton && bar.HasCustomizeButton;
			if (wanted && button == null)
			{
				button = new ToolStripMenuItem("Customize...");
				button.Name = "bcgCustomizeButton";
				button.Alignment = ToolStripItemAlignment.Right;
				bar.Items.Add(button);
			}
			else if (!wanted && button != null)
			{
				bar.Items.Remove(button);
				button.Dispose();
				button = null;
			}
			if (button != null)
			{
				button.Tag = mCustomizeButtonID;
			}
		}

		/// <summary>
		/// When the form is idle, asks UpdateCmdUI for the state of every command item.
		/// </summary>
		private void OnApplicationIdle(object sender, EventArgs e)
		{
			if (UpdateCmdUI == null)
			{
				return;
			}
			foreach (MenuBar bar in mBars)
			{
				UpdateItems(bar, bar.Items);
			}
		}

		private void UpdateItems(MenuBar bar, ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				if (item.Tag is int && item.Name != "bcgCustomizeButton")
				{
					ToolStripMenuItem menuItem = item as ToolStripMenuItem;
					UpdateCmdUIEventArgs args = new UpdateCmdUIEventArgs((int)item.Tag, item.Enabled, menuItem != null && menuItem.Checked);
					UpdateCmdUI(bar, args);
					item.Enabled = args.Enabled;
					if (menuItem != null)
					{
						menuItem.Checked = args.Checked;
					}
				}
				ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
				if (dropDownItem != null && dropDownItem.HasDropDownItems)
				{
					UpdateItems(bar, dropDownItem.DropDownItems);
				}
			}
		}

		private void OnParentFormDisposed(object sender, EventArgs e)
		{
			UnhookIdle();
		}

		private void UnhookIdle()
		{
			if (mIdleHooked)
			{
				Application.Idle -= new EventHandler(OnApplicationIdle);
				mIdleHooked = false;
			}
		}
	}
}
