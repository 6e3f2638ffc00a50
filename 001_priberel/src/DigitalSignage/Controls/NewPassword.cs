using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using SharedLibrary.Components;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Sets a new password for an operator of the signage database; the password must be typed
    /// twice alike.
    /// </summary>
    public class NewPassword : Form
    {
        private DSBackend db;
        private uint operatorId;

        private Label labelUser;
        private Label labelPassword;
        private Label labelRepeat;
        private Label labelMessage;
        private TextBox txtPassword;
        private TextBox txtRepeat;
        private Button btnOK;
        private Button btnCancel;

        public NewPassword(uint operatorId, string username)
        {
            this.operatorId = operatorId;
            this.db = Program.DigitalSignageDBAdmin;
            InitializeComponent();
            this.labelUser.Text = "User: " + username;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtPassword.Text != txtRepeat.Text)
            {
                labelMessage.Text = "The passwords do not match.";
                txtRepeat.Text = "";
                txtPassword.Select();
                txtPassword.SelectAll();
                return;
            }
            if (!db.SetOperatorPassword(operatorId, txtPassword.Text))
            {
                labelMessage.Text = RM.GetString("DB_ERROR");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelUser = new Label();
            this.labelPassword = new Label();
            this.labelRepeat = new Label();
            this.labelMessage = new Label();
            this.txtPassword = new TextBox();
            this.txtRepeat = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelUser
            // 
            this.labelUser.Location = new Point(12, 12);
            this.labelUser.Size = new Size(336, 20);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new Point(12, 42);
            this.labelPassword.Size = new Size(110, 20);
            this.labelPassword.Text = "New password";
            this.labelPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(128, 42);
            this.txtPassword.Size = new Size(220, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TabIndex = 0;
            // 
            // labelRepeat
            // 
            this.labelRepeat.Location = new Point(12, 70);
            this.labelRepeat.Size = new Size(110, 20);
            this.labelRepeat.Text = "Repeat password";
            this.labelRepeat.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtRepeat
            // 
            this.txtRepeat.Location = new Point(128, 70);
            this.txtRepeat.Size = new Size(220, 20);
            this.txtRepeat.UseSystemPasswordChar = true;
            this.txtRepeat.TabIndex = 1;
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 98);
            this.labelMessage.Size = new Size(336, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(192, 124);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(273, 124);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 3;
            // 
            // NewPassword
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 161);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.labelRepeat);
            this.Controls.Add(this.txtRepeat);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reset password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
