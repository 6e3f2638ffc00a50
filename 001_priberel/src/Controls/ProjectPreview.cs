using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Controls
{
    /// <summary>
    /// One entry of the project list: thumbnail, project name and date. Clicks on any part count
    /// as clicks on the entry; a selected entry is highlighted.
    /// </summary>
    public class ProjectPreview : UserControl
    {
        private PictureBox pictureBoxPreview;
        private Label labelTitle;
        private Label labelDateTime;
        private bool selected;

        public ProjectPreview()
        {
            this.pictureBoxPreview = new PictureBox();
            this.labelTitle = new Label();
            this.labelDateTime = new Label();
            this.SuspendLayout();

            this.pictureBoxPreview.Location = new Point(5, 5);
            this.pictureBoxPreview.Size = new Size(120, 90);
            this.pictureBoxPreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxPreview.Name = "pictureBoxPreview";

            this.labelTitle.AutoSize = false;
            this.labelTitle.Location = new Point(5, 97);
            this.labelTitle.Size = new Size(120, 16);
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.labelTitle.Name = "labelTitle";

            this.labelDateTime.AutoSize = false;
            this.labelDateTime.Location = new Point(5, 113);
            this.labelDateTime.Size = new Size(120, 14);
            this.labelDateTime.TextAlign = ContentAlignment.MiddleCenter;
            this.labelDateTime.Font = new Font("Microsoft Sans Serif", 7F);
            this.labelDateTime.Name = "labelDateTime";

            foreach (Control part in new Control[] { this.pictureBoxPreview, this.labelTitle, this.labelDateTime })
            {
                part.Click += new EventHandler(part_Click);
                part.DoubleClick += new EventHandler(part_DoubleClick);
                this.Controls.Add(part);
            }

            this.ForeColor = Color.White;
            this.BackColor = Color.Transparent;
            this.Size = new Size(130, 132);
            this.Name = "ProjectPreview";
            this.ResumeLayout(false);
        }

        public Image PreviewImage
        {
            get { return pictureBoxPreview.Image; }
            set { pictureBoxPreview.Image = value; }
        }

        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        public string DateTime
        {
            get { return labelDateTime.Text; }
            set { labelDateTime.Text = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                this.BackColor = selected ? Color.FromArgb(110, 120, 140) : Color.Transparent;
            }
        }

        private void part_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void part_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }
    }
}
