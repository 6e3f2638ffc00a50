// Stand-in for the BCGSoft control library: one tab of a TabControlEx, whose label, image and colour
// are shown on the TabbedPanel it relates to (not the vendor's code).
using System.ComponentModel;
using System.Drawing;

namespace BCGSoft.Controls.TabStrip
{
	public class TabItem : Component
	{
		private TabControlEx mOwner;
		private TabbedPanel mRelatedControl;
		private string mLabel;
		private string mComponentName;
		private Image mImageLeft;
		private Image mImageRight;
		private Color mColorBack = Color.Empty;
		private Color mTransparentColor = Color.Empty;
		private bool mTextFromControl;
		private bool mSelected;

		/// <summary>
		/// The tab control whose TabCollection holds this item; set by that control.
		/// </summary>
		internal TabControlEx Owner
		{
			get { return mOwner; }
			set
			{
				mOwner = value;
				Apply();
			}
		}

		public TabbedPanel RelatedControl
		{
			get { return mRelatedControl; }
			set
			{
				mRelatedControl = value;
				Apply();
			}
		}

		/// <summary>
		/// Text of the tab. With TextFromControl it is read from the related panel's Text.
		/// </summary>
		public string Label
		{
			get
			{
				if (mTextFromControl && mRelatedControl != null)
				{
					return mRelatedControl.Text;
				}
				return mLabel;
			}
			set
			{
				mLabel = value;
				Apply();
			}
		}

		public bool TextFromControl
		{
			get { return mTextFromControl; }
			set { mTextFromControl = value; }
		}

		public string ComponentName
		{
			get { return mComponentName; }
			set { mComponentName = value; }
		}

		/// <summary>
		/// Image drawn left of the text.
		/// </summary>
		public Image ImageLeft
		{
			get { return mImageLeft; }
			set
			{
				mImageLeft = value;
				Apply();
			}
		}

		/// <summary>
		/// Image right of the text. The WinForms tab shows one image only, so it is shown when
		/// there is no ImageLeft.
		/// </summary>
		public Image ImageRight
		{
			get { return mImageRight; }
			set
			{
				mImageRight = value;
				Apply();
			}
		}

		/// <summary>
		/// Background of the related panel; Color.Empty keeps the panel's own colour.
		/// </summary>
		public Color ColorBack
		{
			get { return mColorBack; }
			set
			{
				mColorBack = value;
				Apply();
			}
		}

		/// <summary>
		/// Colour of the images that is drawn transparent; Color.Empty draws them as they are.
		/// </summary>
		public Color TransparentColor
		{
			get { return mTransparentColor; }
			set
			{
				mTransparentColor = value;
				Apply();
			}
		}

		public bool Selected
		{
			get
			{
				if (mOwner != null && mRelatedControl != null && mOwner.TabPages.Contains(mRelatedControl))
				{
					return mOwner.SelectedTab == mRelatedControl;
				}
				return mSelected;
			}
			set
			{
				mSelected = value;
				Apply();
			}
		}

		/// <summary>
		/// Shows the item's state on its panel in the owning tab control.
		/// </summary>
		private void Apply()
		{
			if (mRelatedControl == null)
			{
				return;
			}
			if (mLabel != null)
			{
				mRelatedControl.Text = mLabel;
			}
			if (!mColorBack.IsEmpty)
			{
				mRelatedControl.BackColor = mColorBack;
			}
			if (mOwner != null)
			{
				mOwner.ShowItem(this, mImageLeft != null ? mImageLeft : mImageRight, mTransparentColor, mSelected);
				// A selection request is applied once; later the tab control's own selection counts.
				if (mOwner.TabPages.Contains(mRelatedControl))
				{
					mSelected = false;
				}
			}
		}
	}
}
