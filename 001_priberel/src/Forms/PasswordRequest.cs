using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Asks for the password of a protected page. OK closes the dialog only when the typed
    /// password is right; a wrong one clears the field and asks again.
    /// </summary>
    public class PasswordRequest : Form
    {
        private string password;
        private Label labelPassword;
        private TextBox txtPassword;
        private Label labelWrong;
        private Button btnOK;
        private Button btnCancel;

        public PasswordRequest(string password)
        {
            this.password = password ?? "";
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.txtPassword.Text == this.password)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                this.labelWrong.Visible = true;
                this.txtPassword.Text = "";
                this.txtPassword.Focus();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelPassword = new Label();
            this.txtPassword = new TextBox();
            this.labelWrong = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 15);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";

            this.txtPassword.Location = new Point(12, 35);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(260, 20);
            this.txtPassword.UseSystemPasswordChar = true;

            this.labelWrong.AutoSize = true;
            this.labelWrong.ForeColor = Color.Red;
            this.labelWrong.Location = new Point(12, 60);
            this.labelWrong.Name = "labelWrong";
            this.labelWrong.Text = "Wrong password.";
            this.labelWrong.Visible = false;

            this.btnOK.Location = new Point(116, 85);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new Point(197, 85);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 122);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labelWrong);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordRequest";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Password";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
