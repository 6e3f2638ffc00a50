using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Base of the views shown inside the main window (information, properties, connections): a
    /// header with the view's icon and title above the view's own controls.
    /// </summary>
    public class BaseViewControl : UserControl
    {
        private Panel panelHeader;
        private PictureBox pictureBoxIcon;
        private Label labelTitle;

        public BaseViewControl()
        {
            this.panelHeader = new Panel();
            this.pictureBoxIcon = new PictureBox();
            this.labelTitle = new Label();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();

            this.pictureBoxIcon.Location = new Point(8, 4);
            this.pictureBoxIcon.Size = new Size(32, 32);
            this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxIcon.Name = "pictureBoxIcon";

            this.labelTitle.AutoSize = false;
            this.labelTitle.Location = new Point(48, 4);
            this.labelTitle.Size = new Size(500, 32);
            this.labelTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            this.labelTitle.Name = "labelTitle";

            this.panelHeader.Controls.Add(this.pictureBoxIcon);
            this.panelHeader.Controls.Add(this.labelTitle);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Height = 40;
            this.panelHeader.Name = "panelHeader";

            this.Controls.Add(this.panelHeader);
            this.Name = "BaseViewControl";
            this.Size = new Size(640, 480);
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Title shown in the header.
        /// </summary>
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        /// <summary>
        /// Image shown left of the title.
        /// </summary>
        public Image Icon
        {
            get { return pictureBoxIcon.Image; }
            set { pictureBoxIcon.Image = value; }
        }
    }
}
