using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Edits the FTP server settings of the media storage. The dialog works on the settings
    /// object it is given and writes the fields into it only on OK.
    /// </summary>
    public class DSFTPSettings : System.Windows.Forms.Form
    {
        private FTPSettings ftpSettings;

        private Label labelAddress;
        private Label labelPort;
        private Label labelProtocol;
        private Label labelLogonType;
        private Label labelUser;
        private Label labelPassword;
        private Label labelAccount;
        private Label labelTransferMode;
        private Label labelConnections;
        private Label labelMessage;
        private TextBox txtAddress;
        private NumericUpDown numPort;
        private ComboBox comboProtocol;
        private ComboBox comboLogonType;
        private TextBox txtUser;
        private TextBox txtPassword;
        private TextBox txtAccount;
        private ComboBox comboTransferMode;
        private NumericUpDown numConnections;
        private CheckBox chkUseProxy;
        private Button btnOK;
        private Button btnCancel;

        public DSFTPSettings(FTPSettings settings)
        {
            this.ftpSettings = settings ?? new FTPSettings();
            InitializeComponent();

            foreach (ProtocolType p in Enum.GetValues(typeof(ProtocolType)))
                comboProtocol.Items.Add(p);
            foreach (LogonType l in Enum.GetValues(typeof(LogonType)))
                comboLogonType.Items.Add(l);
            foreach (FTPTransferMode m in Enum.GetValues(typeof(FTPTransferMode)))
                comboTransferMode.Items.Add(m);

            txtAddress.Text = ftpSettings.Address;
            numPort.Value = ftpSettings.Port <= 0 ? 21 : Math.Min(65535, ftpSettings.Port);
            comboProtocol.SelectedItem = ftpSettings.ServerProtocolType;
            comboLogonType.SelectedItem = ftpSettings.LogonType;
            txtUser.Text = ftpSettings.User;
            txtPassword.Text = ftpSettings.Password;
            txtAccount.Text = ftpSettings.Account;
            comboTransferMode.SelectedItem = ftpSettings.TransferMode;
            numConnections.Value = Math.Max(0, Math.Min(100, ftpSettings.LimitParallelConnections));
            chkUseProxy.Checked = ftpSettings.UseProxy;
            UpdateLogonFields();
        }

        public FTPSettings FTPSettings
        {
            get { return ftpSettings; }
        }

        private void UpdateLogonFields()
        {
            LogonType logon = comboLogonType.SelectedItem is LogonType ? (LogonType)comboLogonType.SelectedItem : LogonType.Normal;
            txtUser.Enabled = logon != LogonType.Anonymous;
            txtPassword.Enabled = logon == LogonType.Normal || logon == LogonType.Account;
            txtAccount.Enabled = logon == LogonType.Account;
        }

        private void comboLogonType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateLogonFields();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string address = txtAddress.Text.Trim();
            if (address.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
                address = address.Substring("ftp://".Length);
            address = address.TrimEnd('/');
            if (address.Length == 0)
            {
                labelMessage.Text = "Please enter the server address.";
                txtAddress.Select();
                return;
            }

            ftpSettings.Address = address;
            ftpSettings.Port = (int)numPort.Value;
            ftpSettings.ServerProtocolType = comboProtocol.SelectedItem is ProtocolType ? (ProtocolType)comboProtocol.SelectedItem : ProtocolType.FTP;
            ftpSettings.LogonType = comboLogonType.SelectedItem is LogonType ? (LogonType)comboLogonType.SelectedItem : LogonType.Normal;
            ftpSettings.User = txtUser.Text;
            ftpSettings.Password = txtPassword.Text;
            ftpSettings.Account = txtAccount.Text;
            ftpSettings.TransferMode = comboTransferMode.SelectedItem is FTPTransferMode ? (FTPTransferMode)comboTransferMode.SelectedItem : FTPTransferMode.Default;
            ftpSettings.LimitParallelConnections = (int)numConnections.Value;
            ftpSettings.UseProxy = chkUseProxy.Checked;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void AddRow(Label label, Control field, string text, int row, int fieldWidth)
        {
            label.Location = new Point(12, 15 + row * 28);
            label.Size = new Size(130, 20);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
            field.Location = new Point(148, 15 + row * 28);
            field.Size = new Size(fieldWidth, 20);
            field.TabIndex = row;
            this.Controls.Add(label);
            this.Controls.Add(field);
        }

        private void InitializeComponent()
        {
            this.labelAddress = new Label();
            this.labelPort = new Label();
            this.labelProtocol = new Label();
            this.labelLogonType = new Label();
            this.labelUser = new Label();
            this.labelPassword = new Label();
            this.labelAccount = new Label();
            this.labelTransferMode = new Label();
            this.labelConnections = new Label();
            this.labelMessage = new Label();
            this.txtAddress = new TextBox();
            this.numPort = new NumericUpDown();
            this.comboProtocol = new ComboBox();
            this.comboLogonType = new ComboBox();
            this.txtUser = new TextBox();
            this.txtPassword = new TextBox();
            this.txtAccount = new TextBox();
            this.comboTransferMode = new ComboBox();
            this.numConnections = new NumericUpDown();
            this.chkUseProxy = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numConnections)).BeginInit();
            this.SuspendLayout();

            this.numPort.Minimum = 1;
            this.numPort.Maximum = 65535;
            this.comboProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboLogonType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboLogonType.SelectedIndexChanged += new EventHandler(this.comboLogonType_SelectedIndexChanged);
            this.txtPassword.UseSystemPasswordChar = true;
            this.comboTransferMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.numConnections.Minimum = 0;
            this.numConnections.Maximum = 100;

            AddRow(this.labelAddress, this.txtAddress, "Server address", 0, 240);
            AddRow(this.labelPort, this.numPort, "Port", 1, 80);
            AddRow(this.labelProtocol, this.comboProtocol, "Protocol", 2, 120);
            AddRow(this.labelLogonType, this.comboLogonType, "Logon type", 3, 120);
            AddRow(this.labelUser, this.txtUser, "User", 4, 240);
            AddRow(this.labelPassword, this.txtPassword, "Password", 5, 240);
            AddRow(this.labelAccount, this.txtAccount, "Account", 6, 240);
            AddRow(this.labelTransferMode, this.comboTransferMode, "Transfer mode", 7, 120);
            AddRow(this.labelConnections, this.numConnections, "Parallel connections", 8, 80);
            // 
            // chkUseProxy
            // 
            this.chkUseProxy.Location = new Point(148, 15 + 9 * 28);
            this.chkUseProxy.Size = new Size(240, 20);
            this.chkUseProxy.Text = "Use the system proxy";
            this.chkUseProxy.TabIndex = 9;
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 15 + 10 * 28);
            this.labelMessage.Size = new Size(376, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(232, 15 + 11 * 28);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 10;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 15 + 11 * 28);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 11;
            // 
            // DSFTPSettings
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 15 + 11 * 28 + 37);
            this.Controls.Add(this.chkUseProxy);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSFTPSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FTP settings";
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numConnections)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
