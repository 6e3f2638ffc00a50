/*
 * Overlay sized to the project's resolution that paints a translucent wash over its whole area and
 * an opaque box behind the text. With the OK image shown, only a click on that image hides and
 * disposes it; without the image, a click on the box or the text does.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace priberel.Forms
{
	public partial class MyMessageBox : UserControl
	{
		/// <summary>
		/// Set once in the constructor, it picks which click handler may dismiss the control.
		/// </summary>
		private bool showOkButton = true;

		public MyMessageBox(string informationText, bool showOkButton)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Opaque, false);
			SetStyle(ControlStyles.UserPaint, true);

			InitializeComponent();
			BoxColor = Color.Black;
			// Color.FromArgb(150, Black) keeps black at alpha 150 of 255, about 59% opaque.
			MyBackColor = Color.FromArgb(150, BoxColor);
			Size = Program.CurrentProject.Properties.Resolution;
			labelText.Text = informationText;
			this.showOkButton = btnOK.Visible = showOkButton;
		}

		/// <summary>
		/// Left empty so the default fill does not cover the translucent wash drawn in OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// don't paint the background!
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// fill all the background
			g.FillRectangle(new SolidBrush(MyBackColor), 0, 0, this.Width, this.Height);
			// panelBox
			g.FillRectangle(new SolidBrush(BoxColor), panelBox.Location.X, panelBox.Location.Y, panelBox.Width, panelBox.Height);

			base.OnPaint(e);
		}


		#region Interface Properties

		public Color MyBackColor
		{
			get
			{
				return BackColor;
			}
			set
			{
				BackColor = value;
			}
		}

		/// <summary>
		/// Setting this also resets MyBackColor to the same color at alpha 150, replacing any
		/// earlier value.
		/// </summary>
		public Color BoxColor
		{
			get
			{
				return panelBox.BackColor;
			}
			set
			{
				panelBox.BackColor = labelText.BackColor = btnOK.BackColor = value;
				MyBackColor = Color.FromArgb(150, value);
			}
		}

		public Font LabelFont
		{
			get
			{
				return labelText.Font;
			}
			set
			{
				labelText.Font = value;
			}
		}

		public Color LabelColor
		{
			get
			{
				return labelText.ForeColor;
			}
			set
			{
				labelText.ForeColor = value;
			}
		}

		#endregion

		private void panelBox_Click(object sender, EventArgs e)
		{
			if (!showOkButton)
			{
				this.Hide();
				base.Dispose();
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			if (showOkButton)
			{
				this.Hide();
				base.Dispose();
			}
		}

		private void labelText_Click(object sender, EventArgs e)
		{
			panelBox_Click(sender, e);
		}
	}
}
