using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.Helper;

namespace priberel.Forms
{
    /// <summary>
    /// Sets a new admin password. The password must be typed twice and must not be empty; it is
    /// saved at once and counts as entered for the rest of the session.
    /// </summary>
    public class PasswordCreatePrompt : Form
    {
        private Label labelPassword;
        private TextBox txtPassword;
        private Label labelRepeat;
        private TextBox txtRepeat;
        private Button btnOK;
        private Button btnCancel;

        public PasswordCreatePrompt()
        {
            this.labelPassword = new Label();
            this.txtPassword = new TextBox();
            this.labelRepeat = new Label();
            this.txtRepeat = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 15);
            this.labelPassword.Text = "New admin password:";
            this.labelPassword.Name = "labelPassword";

            this.txtPassword.Location = new Point(12, 35);
            this.txtPassword.Size = new Size(260, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Name = "txtPassword";

            this.labelRepeat.AutoSize = true;
            this.labelRepeat.Location = new Point(12, 65);
            this.labelRepeat.Text = "Repeat password:";
            this.labelRepeat.Name = "labelRepeat";

            this.txtRepeat.Location = new Point(12, 85);
            this.txtRepeat.Size = new Size(260, 20);
            this.txtRepeat.UseSystemPasswordChar = true;
            this.txtRepeat.Name = "txtRepeat";

            this.btnOK.Location = new Point(116, 120);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(btnOK_Click);

            this.btnCancel.Location = new Point(197, 120);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 155);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labelRepeat);
            this.Controls.Add(this.txtRepeat);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Text = Application.ProductName;
            this.Name = "PasswordCreatePrompt";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtPassword.Text == "")
            {
                MessageBox.Show(this, "The password must not be empty.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (txtPassword.Text != txtRepeat.Text)
            {
                MessageBox.Show(this, "The passwords do not match.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtRepeat.SelectAll();
                txtRepeat.Focus();
            }
            else
            {
                Program.MySettings.AdminPassword = txtPassword.Text;
                Program.MySettings.AdminPasswordEntered = true;
                Program.MySettings.Save();
                EventLogger.Log("USER;Admin password set");
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
