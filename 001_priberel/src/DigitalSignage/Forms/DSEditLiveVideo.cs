using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Creates or edits a live video medium in a folder of the signage database: a name and the
    /// channel of the capture input, kept as text in StreamUrl (0 is the default channel). With
    /// an empty name a new object is made; otherwise the object of that name in the folder is
    /// changed.
    /// </summary>
    public class DSEditLiveVideo : System.Windows.Forms.Form
    {
        private DSBackend db;
        private uint folderId;
        private uint operatorId;
        private DSMediaType type;
        private DSMediaobject mediaobject;

        private Label labelName;
        private Label labelChannel;
        private Label labelChannelHint;
        private Label labelMessage;
        private TextBox txtName;
        private NumericUpDown numChannel;
        private Button btnOK;
        private Button btnCancel;

        public DSEditLiveVideo(DSMediaType type, string name, int channel, DSBackend db, uint folderId, uint operatorId)
        {
            this.db = db;
            this.folderId = folderId;
            this.operatorId = operatorId;
            this.type = type == DSMediaType.None ? DSMediaType.Live : type;
            InitializeComponent();

            if (!string.IsNullOrEmpty(name))
            {
                mediaobject = db.MediaObjectAt(name, folderId);
            }
            txtName.Text = name ?? "";
            numChannel.Value = Math.Max(numChannel.Minimum, Math.Min(numChannel.Maximum, channel));
            this.Text = mediaobject == null ? "New live video" : "Edit live video";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DSEditText.Save(this, txtName, labelMessage, db, folderId, operatorId, mediaobject, null, delegate(DSMediaobject obj)
            {
                obj.FileSize = 0;
                obj.Type = type;
                obj.StreamUrl = ((int)numChannel.Value).ToString();
            });
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelChannel = new Label();
            this.labelChannelHint = new Label();
            this.labelMessage = new Label();
            this.txtName = new TextBox();
            this.numChannel = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numChannel)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new Point(12, 15);
            this.labelName.Size = new Size(60, 20);
            this.labelName.Text = "Name";
            this.labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.Location = new Point(78, 15);
            this.txtName.Size = new Size(270, 20);
            this.txtName.TabIndex = 0;
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new Point(12, 45);
            this.labelChannel.Size = new Size(60, 20);
            this.labelChannel.Text = "Channel";
            this.labelChannel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numChannel
            // 
            this.numChannel.Minimum = 0;
            this.numChannel.Maximum = 9999;
            this.numChannel.Location = new Point(78, 45);
            this.numChannel.Size = new Size(80, 20);
            this.numChannel.TabIndex = 1;
            // 
            // labelChannelHint
            // 
            this.labelChannelHint.Location = new Point(164, 45);
            this.labelChannelHint.Size = new Size(184, 20);
            this.labelChannelHint.Text = "0 = default channel";
            this.labelChannelHint.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 73);
            this.labelMessage.Size = new Size(336, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(192, 98);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(273, 98);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 3;
            // 
            // DSEditLiveVideo
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 135);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelChannel);
            this.Controls.Add(this.numChannel);
            this.Controls.Add(this.labelChannelHint);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSEditLiveVideo";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.numChannel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
