using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Window with a Flash player filling it. Other windows may take the player out through
    /// FlashObject and host it themselves.
    /// </summary>
    public class SWFForm : Form
    {
        private AxShockwaveFlashObjects.AxShockwaveFlash axShockwaveFlash1;

        public SWFForm()
        {
            InitializeComponent();
        }

        public AxShockwaveFlashObjects.AxShockwaveFlash FlashObject
        {
            get { return this.axShockwaveFlash1; }
        }

        private void InitializeComponent()
        {
            this.axShockwaveFlash1 = new AxShockwaveFlashObjects.AxShockwaveFlash();
            this.SuspendLayout();
            this.axShockwaveFlash1.Dock = DockStyle.Fill;
            this.axShockwaveFlash1.Location = new Point(0, 0);
            this.axShockwaveFlash1.Name = "axShockwaveFlash1";
            this.axShockwaveFlash1.Size = new Size(640, 480);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.axShockwaveFlash1);
            this.Name = "SWFForm";
            this.Text = "SWF";
            this.ResumeLayout(false);
        }
    }
}
