// Stand-in for the BCGSoft control library: a tab control whose tabs are TabItems with TabbedPanels,
// built on the WinForms TabControl (not the vendor's code).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BCGSoft.Shared;
using BCGSoft.Visualization;

namespace BCGSoft.Controls.TabStrip
{
	public class TabControlEx : TabControl, ISupportInitialize
	{
		private CollectionWithEvents mTabCollection;
		private TabbedPanel mPendingActive;
		private TabStripLayout mLayout;
		private TabStripStyle mStyle;
		private VisualStyle mVisualStyle;
		private DockStyle mTabStripAlignment = DockStyle.Top;
		private Padding mTabAreaPadding;
		private Padding mTabItemPadding;
		private Padding mControlAreaBorderSize;
		private Color mControlAreaBorderColor = Color.Empty;
		private bool mDrawControlAreaBorder;
		private bool mActiveTabBold;
		private bool mAlwaysCalcSizeForBoldFont;
		private bool mCenterItemContentIfExtraSize;
		private bool mUseGlobalVisualManager;
		private int mFixedItemSize;
		private int mRightImageMargin;
		private int mTextMargin;
		private int mInitializing;
		private ImageList mImages;

		public TabControlEx()
		{
			mTabCollection = new CollectionWithEvents();
			mTabCollection.Changed += new EventHandler(OnTabCollectionChanged);
		}

		/// <summary>
		/// The TabItems of this control, in tab order.
		/// </summary>
		public CollectionWithEvents TabCollection
		{
			get { return mTabCollection; }
		}

		/// <summary>
		/// The panel of the selected tab.
		/// </summary>
		public TabbedPanel ActiveControl
		{
			get
			{
				if (mPendingActive != null)
				{
					return mPendingActive;
				}
				return SelectedTab as TabbedPanel;
			}
			set
			{
				// A panel not added yet is selected as soon as it is.
				if (value != null && !TabPages.Contains(value))
				{
					mPendingActive = value;
					return;
				}
				mPendingActive = null;
				SelectedTab = value;
			}
		}

		public new TabStripLayout Layout
		{
			get { return mLayout; }
			set { mLayout = value; }
		}

		public TabStripStyle Style
		{
			get { return mStyle; }
			set { mStyle = value; }
		}

		public VisualStyle VisualStyle
		{
			get { return mVisualStyle; }
			set { mVisualStyle = value; }
		}

		public bool UseGlobalVisualManager
		{
			get { return mUseGlobalVisualManager; }
			set { mUseGlobalVisualManager = value; }
		}

		/// <summary>
		/// Side of the control the tabs are on.
		/// </summary>
		public DockStyle TabStripAlignment
		{
			get { return mTabStripAlignment; }
			set
			{
				mTabStripAlignment = value;
				switch (value)
				{
					case DockStyle.Bottom:
						Alignment = TabAlignment.Bottom;
						break;
					case DockStyle.Left:
						Alignment = TabAlignment.Left;
						break;
					case DockStyle.Right:
						Alignment = TabAlignment.Right;
						break;
					default:
						Alignment = TabAlignment.Top;
						break;
				}
			}
		}

		/// <summary>
		/// Width of every tab in pixels; 0 sizes each tab to its text.
		/// </summary>
		public int FixedItemSize
		{
			get { return mFixedItemSize; }
			set
			{
				mFixedItemSize = value;
				if (value > 0)
				{
					SizeMode = TabSizeMode.Fixed;
					ItemSize = new Size(value, ItemSize.Height > 0 ? ItemSize.Height : Font.Height + 6);
				}
				else
				{
					SizeMode = TabSizeMode.Normal;
				}
			}
		}

		/// <summary>
		/// Space around text and image inside a tab.
		/// </summary>
		public Padding TabItemPadding
		{
			get { return mTabItemPadding; }
			set
			{
				mTabItemPadding = value;
				Padding = new Point(Math.Max(value.Left, value.Right) + mTextMargin, Math.Max(value.Top, value.Bottom));
			}
		}

		public int TextMargin
		{
			get { return mTextMargin; }
			set
			{
				mTextMargin = value;
				TabItemPadding = mTabItemPadding;
			}
		}

		public Padding TabAreaPadding
		{
			get { return mTabAreaPadding; }
			set { mTabAreaPadding = value; }
		}

		public int RightImageMargin
		{
			get { return mRightImageMargin; }
			set { mRightImageMargin = value; }
		}

		public bool ActiveTabBold
		{
			get { return mActiveTabBold; }
			set { mActiveTabBold = value; }
		}

		public bool AlwaysCalcSizeForBoldFont
		{
			get { return mAlwaysCalcSizeForBoldFont; }
			set { mAlwaysCalcSizeForBoldFont = value; }
		}

		public bool CenterItemContentIfExtraSize
		{
			get { return mCenterItemContentIfExtraSize; }
			set { mCenterItemContentIfExtraSize = value; }
		}

		public bool DrawControlAreaBorder
		{
			get { return mDrawControlAreaBorder; }
			set { mDrawControlAreaBorder = value; }
		}

		public Color ControlAreaBorderColor
		{
			get { return mControlAreaBorderColor; }
			set { mControlAreaBorderColor = value; }
		}

		public Padding ControlAreaBorderSize
		{
			get { return mControlAreaBorderSize; }
			set { mControlAreaBorderSize = value; }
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
			if (mInitializing == 0)
			{
				ShowAllItems();
			}
		}

		/// <summary>
		/// Puts an item's panel into the tabs (once) and shows its image and selection.
		/// </summary>
		internal void ShowItem(TabItem item, Image image, Color transparentColor, bool select)
		{
			TabbedPanel panel = item.RelatedControl;
			if (panel == null)
			{
				return;
			}
			if (!TabPages.Contains(panel))
			{
				TabPages.Add(panel);
			}
			if (image != null)
			{
				if (mImages == null)
				{
					mImages = new ImageList();
					mImages.ColorDepth = ColorDepth.Depth32Bit;
					ImageList = mImages;
				}
				string key = item.ComponentName != null ? item.ComponentName : panel.Name;
				if (ImageList.Images.ContainsKey(key))
				{
					ImageList.Images.RemoveByKey(key);
				}
				Bitmap bitmap = new Bitmap(image);
				if (!transparentColor.IsEmpty)
				{
					bitmap.MakeTransparent(transparentColor);
				}
				ImageList.Images.Add(key, bitmap);
				panel.ImageKey = key;
			}
			if (select)
			{
				SelectedTab = panel;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (mPendingActive != null && e.Control == mPendingActive)
			{
				ActiveControl = mPendingActive;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && mImages != null)
			{
				mImages.Dispose();
				mImages = null;
			}
			base.Dispose(disposing);
		}

		private void OnTabCollectionChanged(object sender, EventArgs e)
		{
			ShowAllItems();
		}

		private void ShowAllItems()
		{
			foreach (object value in mTabCollection)
			{
				TabItem item = value as TabItem;
				if (item != null && item.Owner != this)
				{
					item.Owner = this;
				}
			}
		}
	}
}
