// Stand-in for the BCGSoft control library: a menu command bar managed by a CommandBarManager, built on
// the WinForms MenuStrip (not the vendor's code). An item whose Tag holds an int command ID runs that
// command through the manager when clicked.
using System.Drawing;
using System.Windows.Forms;
using BCGSoft.Design.Shared;

namespace BCGSoft.ControlBars
{
	public class MenuBar : MenuStrip
	{
		private CommandBarManager mParentCommandBarManager;
		private CommandBarInfo mLayoutInfo;
		private ushort mID;
		private bool mCanBeClosed = true;
		private bool mHasCustomizeButton = true;
		private bool mIgnoreRowHeight;
		private bool mForceIgnoreRowHeight;
		private bool mNeedUpdateCommonState;
		private bool mShowAllCommands;
		private bool mWrap;
		private int mInternalOffset;
		private Rectangle mObjectArea;

		public CommandBarManager ParentCommandBarManager
		{
			get { return mParentCommandBarManager; }
			set
			{
				if (mParentCommandBarManager == value)
				{
					return;
				}
				if (mParentCommandBarManager != null)
				{
					mParentCommandBarManager.UnregisterBar(this);
				}
				mParentCommandBarManager = value;
				if (value != null)
				{
					value.RegisterBar(this);
				}
			}
		}

		/// <summary>
		/// Edge and row of the bar on its form.
		/// </summary>
		public CommandBarInfo LayoutInfo
		{
			get { return mLayoutInfo; }
			set
			{
				mLayoutInfo = value;
				if (mParentCommandBarManager != null)
				{
					mParentCommandBarManager.PlaceBar(this);
				}
			}
		}

		public ushort ID
		{
			get { return mID; }
			set { mID = value; }
		}

		/// <summary>
		/// Whether the user may hide the bar in the customize dialog.
		/// </summary>
		public bool CanBeClosed
		{
			get { return mCanBeClosed; }
			set { mCanBeClosed = value; }
		}

		/// <summary>
		/// Whether the manager's customize button is put on this bar.
		/// </summary>
		public bool HasCustomizeButton
		{
			get { return mHasCustomizeButton; }
			set { mHasCustomizeButton = value; }
		}

		public bool IgnoreRowHeight
		{
			get { return mIgnoreRowHeight; }
			set { mIgnoreRowHeight = value; }
		}

		public bool ForceIgnoreRowHeight
		{
			get { return mForceIgnoreRowHeight; }
			set { mForceIgnoreRowHeight = value; }
		}

		public bool NeedUpdateCommonState
		{
			get { return mNeedUpdateCommonState; }
			set { mNeedUpdateCommonState = value; }
		}

		public bool ShowAllCommands
		{
			get { return mShowAllCommands; }
			set { mShowAllCommands = value; }
		}

		public int InternalOffset
		{
			get { return mInternalOffset; }
			set { mInternalOffset = value; }
		}

		public Rectangle ObjectArea
		{
			get { return mObjectArea; }
			set { mObjectArea = value; }
		}

		/// <summary>
		/// Whether items that do not fit go to a new line instead of the overflow button.
		/// </summary>
		public bool Wrap
		{
			get { return mWrap; }
			set
			{
				mWrap = value;
				LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
			}
		}

		protected override void OnItemAdded(ToolStripItemEventArgs e)
		{
			base.OnItemAdded(e);
			HookItem(e.Item);
		}

		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			base.OnItemClicked(e);
			RunCommand(e.ClickedItem);
		}

		/// <summary>
		/// Follows clicks in the drop-down menus below an item, at every depth.
		/// </summary>
		private void HookItem(ToolStripItem item)
		{
			ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
			if (dropDownItem == null)
			{
				return;
			}
			dropDownItem.DropDownItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e) { RunCommand(e.ClickedItem); };
			dropDownItem.DropDown.ItemAdded += delegate(object sender, ToolStripItemEventArgs e) { HookItem(e.Item); };
			foreach (ToolStripItem child in dropDownItem.DropDownItems)
			{
				HookItem(child);
			}
		}

		private void RunCommand(ToolStripItem item)
		{
			if (mParentCommandBarManager != null && item != null && item.Tag is int)
			{
				mParentCommandBarManager.RunCommand(this, (int)item.Tag);
			}
		}
	}
}
