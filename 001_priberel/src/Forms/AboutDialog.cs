using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Shows the product name, version and copyright of the program.
    /// </summary>
    public class AboutDialog : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Label labelCopyright;
        private Button btnOK;

        public AboutDialog()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();

            this.labelProduct.AutoSize = true;
            this.labelProduct.Location = new Point(12, 15);
            this.labelProduct.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.labelProduct.Text = Application.ProductName;
            this.labelProduct.Name = "labelProduct";

            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(12, 45);
            this.labelVersion.Text = "Version " + Application.ProductVersion;
            this.labelVersion.Name = "labelVersion";

            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new Point(12, 65);
            this.labelCopyright.Text = Application.CompanyName;
            this.labelCopyright.Name = "labelCopyright";

            this.btnOK.Location = new Point(197, 95);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(284, 130);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About " + Application.ProductName;
            this.Name = "AboutDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
