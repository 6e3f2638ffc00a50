using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SharedLibrary.Controls
{
    /// <summary>
    /// Check box drawn with two images: CheckedImage or UncheckedImage at the left, Label to the
    /// right of it. A click does not change Checked by itself; the owner toggles it in its Click
    /// handler. Without images a standard check box is drawn.
    /// </summary>
    public class MyCheckbox : Control
    {
        private bool mChecked;
        private Image mCheckedImage;
        private Image mUncheckedImage;
        private string mLabel = "";

        public event EventHandler CheckedChanged;

        public MyCheckbox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.Cursor = Cursors.Hand;
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                if (mChecked != value)
                {
                    mChecked = value;
                    Invalidate();
                    if (CheckedChanged != null)
                        CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        public Image CheckedImage
        {
            get { return mCheckedImage; }
            set { mCheckedImage = value; Invalidate(); }
        }

        public Image UncheckedImage
        {
            get { return mUncheckedImage; }
            set { mUncheckedImage = value; Invalidate(); }
        }

        /// <summary>
        /// text right of the image; while it is empty the control's Text is shown
        /// </summary>
        [DefaultValue("")]
        public string Label
        {
            get { return mLabel; }
            set { mLabel = value == null ? "" : value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Image image = mChecked ? mCheckedImage : mUncheckedImage;
            int boxSize = Math.Min(this.Height, 16);
            int textLeft;

            if (image != null)
            {
                int h = Math.Min(image.Height, this.Height);
                int w = image.Height > 0 ? image.Width * h / image.Height : image.Width;
                Rectangle rect = new Rectangle(0, (this.Height - h) / 2, w, h);
                if (this.Enabled)
                    g.DrawImage(image, rect);
                else
                    ControlPaint.DrawImageDisabled(g, image, rect.X, rect.Y, this.BackColor);
                textLeft = rect.Right + 4;
            }
            else
            {
                Rectangle box = new Rectangle(0, (this.Height - boxSize) / 2, boxSize, boxSize);
                ButtonState state = mChecked ? ButtonState.Checked : ButtonState.Normal;
                if (!this.Enabled)
                    state |= ButtonState.Inactive;
                ControlPaint.DrawCheckBox(g, box, state | ButtonState.Flat);
                textLeft = box.Right + 4;
            }

            string label = mLabel.Length > 0 ? mLabel : this.Text;
            if (!string.IsNullOrEmpty(label) && textLeft < this.Width)
            {
                Rectangle textRect = new Rectangle(textLeft, 0, this.Width - textLeft, this.Height);
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis;
                TextRenderer.DrawText(g, label, this.Font, textRect, this.Enabled ? this.ForeColor : SystemColors.GrayText, flags);
            }
        }
    }
}
