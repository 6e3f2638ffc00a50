using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using SharedLibrary.Components;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Creates an operator in the given operator group of the signage database. The user name
    /// must be new and the password typed twice alike; on OK, OperatorId holds the new
    /// operator's id.
    /// </summary>
    public class DSAddOperator : Form
    {
        private DSBackend db;
        private uint groupId;
        private uint operatorId;

        private Label labelUsername;
        private Label labelPassword;
        private Label labelRepeat;
        private Label labelFirstname;
        private Label labelLastname;
        private Label labelEmail;
        private Label labelMessage;
        private TextBox txtUsername;
        private TextBox txtPassword;
        private TextBox txtRepeat;
        private TextBox txtFirstname;
        private TextBox txtLastname;
        private TextBox txtEmail;
        private Button btnOK;
        private Button btnCancel;

        public DSAddOperator(uint groupId)
        {
            this.groupId = groupId;
            this.db = Program.DigitalSignageDBAdmin;
            InitializeComponent();
        }

        /// <summary>
        /// Id of the operator created; 0 until OK succeeded.
        /// </summary>
        public uint OperatorId
        {
            get { return operatorId; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            labelMessage.Text = "";
            string username = txtUsername.Text.Trim();
            if (username.Length == 0)
            {
                labelMessage.Text = "Invalid name! Name must not be empty.";
                txtUsername.Select();
                return;
            }
            if (txtPassword.Text != txtRepeat.Text)
            {
                labelMessage.Text = "The passwords do not match.";
                txtRepeat.Text = "";
                txtPassword.Select();
                txtPassword.SelectAll();
                return;
            }

            foreach (DSOperator op in db.Operators)
            {
                if (string.Equals(op.Username, username, StringComparison.OrdinalIgnoreCase))
                {
                    labelMessage.Text = RM.GetString("ERROR_USER_EXISTS1") + username + RM.GetString("ERROR_USER_EXISTS2");
                    txtUsername.Select();
                    txtUsername.SelectAll();
                    return;
                }
            }

            uint id = db.InsertOperator(username, txtPassword.Text, txtFirstname.Text.Trim(), txtLastname.Text.Trim(), groupId, txtEmail.Text.Trim());
            if (id == 0)
            {
                labelMessage.Text = RM.GetString("DB_ERROR");
                return;
            }

            operatorId = id;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void AddRow(Label label, TextBox box, string text, int row)
        {
            label.Location = new Point(12, 15 + row * 28);
            label.Size = new Size(110, 20);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
            box.Location = new Point(128, 15 + row * 28);
            box.Size = new Size(220, 20);
            box.TabIndex = row;
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        private void InitializeComponent()
        {
            this.labelUsername = new Label();
            this.labelPassword = new Label();
            this.labelRepeat = new Label();
            this.labelFirstname = new Label();
            this.labelLastname = new Label();
            this.labelEmail = new Label();
            this.labelMessage = new Label();
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.txtRepeat = new TextBox();
            this.txtFirstname = new TextBox();
            this.txtLastname = new TextBox();
            this.txtEmail = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.txtPassword.UseSystemPasswordChar = true;
            this.txtRepeat.UseSystemPasswordChar = true;
            AddRow(this.labelUsername, this.txtUsername, "User name", 0);
            AddRow(this.labelPassword, this.txtPassword, "Password", 1);
            AddRow(this.labelRepeat, this.txtRepeat, "Repeat password", 2);
            AddRow(this.labelFirstname, this.txtFirstname, "First name", 3);
            AddRow(this.labelLastname, this.txtLastname, "Last name", 4);
            AddRow(this.labelEmail, this.txtEmail, "E-mail", 5);
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 185);
            this.labelMessage.Size = new Size(336, 30);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(192, 220);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 6;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(273, 220);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 7;
            // 
            // DSAddOperator
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 257);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSAddOperator";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New operator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
