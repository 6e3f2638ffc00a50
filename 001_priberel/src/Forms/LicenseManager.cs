using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Entry of an unlock code for the hardware id of this machine. On OK the code is checked
    /// against the licence models of the chosen kind (viewer or jukebox); the dialog closes only
    /// with a valid code.
    /// </summary>
    public class LicenseManager : Form
    {
        private bool isJukeboxCode;
        private bool validUnlockCode;
        private string unlockCode = "";

        private Label labelHardwareID;
        private TextBox txtHardwareID;
        private Label labelUnlockCode;
        private TextBox txtUnlockCode;
        private Button btnOK;
        private Button btnCancel;

        public LicenseManager(bool isJukebox)
        {
            this.isJukeboxCode = isJukebox;

            this.labelHardwareID = new Label();
            this.txtHardwareID = new TextBox();
            this.labelUnlockCode = new Label();
            this.txtUnlockCode = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.labelHardwareID.AutoSize = true;
            this.labelHardwareID.Location = new Point(12, 15);
            this.labelHardwareID.Text = "Hardware ID:";
            this.labelHardwareID.Name = "labelHardwareID";

            this.txtHardwareID.Location = new Point(12, 35);
            this.txtHardwareID.Size = new Size(300, 20);
            this.txtHardwareID.ReadOnly = true;
            this.txtHardwareID.Text = Program.MySettings.DeviceID;
            this.txtHardwareID.Name = "txtHardwareID";

            this.labelUnlockCode.AutoSize = true;
            this.labelUnlockCode.Location = new Point(12, 65);
            this.labelUnlockCode.Text = isJukebox ? "Jukebox unlock code:" : "Unlock code:";
            this.labelUnlockCode.Name = "labelUnlockCode";

            this.txtUnlockCode.Location = new Point(12, 85);
            this.txtUnlockCode.Size = new Size(300, 20);
            this.txtUnlockCode.Name = "txtUnlockCode";

            this.btnOK.Location = new Point(156, 120);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(btnOK_Click);

            this.btnCancel.Location = new Point(237, 120);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 155);
            this.Controls.Add(this.labelHardwareID);
            this.Controls.Add(this.txtHardwareID);
            this.Controls.Add(this.labelUnlockCode);
            this.Controls.Add(this.txtUnlockCode);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License manager";
            this.Name = "LicenseManager";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string UnlockCode
        {
            get { return unlockCode; }
        }

        public bool ValidUnlockCode
        {
            get { return validUnlockCode; }
        }

        public bool IsJukeboxCode
        {
            get { return isJukeboxCode; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string code = txtUnlockCode.Text.Trim();

            if (Program.FindLicenseModel(code, Program.MySettings.DeviceID, isJukeboxCode) != null)
            {
                unlockCode = code;
                validUnlockCode = true;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, SharedLibrary.Components.RM.GetString("INVALID_UNLOCK_CODE"), Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtUnlockCode.SelectAll();
                txtUnlockCode.Focus();
            }
        }
    }
}
