using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Window shown while the program starts, with a line telling what is being loaded. Shown by
    /// Program.Main and closed by the main window once it is built.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen splashScreen;

        private Label labelProduct;
        private Label labelStatus;

        public SplashScreen()
        {
            this.labelProduct = new Label();
            this.labelStatus = new Label();
            this.SuspendLayout();

            this.labelProduct.AutoSize = false;
            this.labelProduct.Location = new Point(12, 30);
            this.labelProduct.Size = new Size(376, 60);
            this.labelProduct.TextAlign = ContentAlignment.MiddleCenter;
            this.labelProduct.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
            this.labelProduct.Text = Application.ProductName + " " + Application.ProductVersion;
            this.labelProduct.Name = "labelProduct";

            this.labelStatus.AutoSize = false;
            this.labelStatus.Location = new Point(12, 120);
            this.labelStatus.Size = new Size(376, 24);
            this.labelStatus.TextAlign = ContentAlignment.MiddleCenter;
            this.labelStatus.Name = "labelStatus";

            this.BackColor = Color.FromArgb(57, 63, 77);
            this.ForeColor = Color.White;
            this.ClientSize = new Size(400, 170);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelStatus);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Name = "SplashScreen";
            this.ResumeLayout(false);
        }

        public static void ShowSplashScreen()
        {
            if (splashScreen == null)
            {
                splashScreen = new SplashScreen();
                splashScreen.Show();
                Application.DoEvents();
            }
        }

        public static void SetStatus(string status)
        {
            SplashScreen form = splashScreen;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(delegate() { SetStatus(status); }));
                return;
            }

            form.labelStatus.Text = status;
            form.Refresh();
        }

        public static void CloseForm()
        {
            SplashScreen form = splashScreen;
            splashScreen = null;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(form.Close));
            }
            else
            {
                form.Close();
            }
        }
    }
}
