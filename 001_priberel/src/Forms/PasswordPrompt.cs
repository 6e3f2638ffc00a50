using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.Helper;

namespace priberel.Forms
{
    /// <summary>
    /// Asks for the admin password. Closes with OK only when the stored password was typed; the
    /// password then counts as entered for the rest of the session.
    /// </summary>
    public class PasswordPrompt : Form
    {
        private Label labelPassword;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;

        public PasswordPrompt()
        {
            this.labelPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 15);
            this.labelPassword.Text = "Admin password:";
            this.labelPassword.Name = "labelPassword";

            this.txtPassword.Location = new Point(12, 35);
            this.txtPassword.Size = new Size(260, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Name = "txtPassword";

            this.btnOK.Location = new Point(116, 70);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(btnOK_Click);

            this.btnCancel.Location = new Point(197, 70);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 105);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Text = Application.ProductName;
            this.Name = "PasswordPrompt";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtPassword.Text == Program.MySettings.AdminPassword)
            {
                Program.MySettings.AdminPasswordEntered = true;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                EventLogger.Log("USER;Wrong admin password entered");
                MessageBox.Show(this, "Wrong password.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtPassword.SelectAll();
                txtPassword.Focus();
            }
        }
    }
}
