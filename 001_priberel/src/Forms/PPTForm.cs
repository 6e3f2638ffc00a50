using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Test window for presentations: when shown, it opens Filename as a slide show in the program
    /// registered for the file type and tells whether that worked.
    /// </summary>
    public class PPTForm : Form
    {
        private string filename = "";
        private Label labelStatus;
        private Button btnClose;

        public PPTForm()
        {
            InitializeComponent();
            this.Shown += new EventHandler(PPTForm_Shown);
        }

        public string Filename
        {
            get { return this.filename; }
            set { this.filename = value ?? ""; }
        }

        private void PPTForm_Shown(object sender, EventArgs e)
        {
            this.Text = Path.GetFileName(this.filename);
            if (!File.Exists(this.filename))
            {
                this.labelStatus.Text = "File not found: " + this.filename;
                return;
            }
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(this.filename);
                info.UseShellExecute = true;
                info.Verb = "show";
                Process.Start(info);
                this.labelStatus.Text = "Presentation started: " + this.filename;
            }
            catch (Exception ex)
            {
                this.labelStatus.Text = "Presentation could not be started: " + ex.Message;
                Program.WriteLog("PPTForm: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.labelStatus.Location = new Point(12, 12);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(360, 60);
            this.btnClose.Location = new Point(297, 80);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(384, 117);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PPTForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PowerPoint";
            this.ResumeLayout(false);
        }
    }
}
