using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Creates or edits a link medium (RSS feed, website or stream) in a folder of the signage
    /// database. With an empty name a new object is made; otherwise the object of that name in
    /// the folder is changed. The address is kept in the field of its kind (RSSUrl, WebsiteUrl or
    /// StreamUrl); feed and website addresses without a scheme get "http://".
    /// </summary>
    public class DSEditURL : System.Windows.Forms.Form
    {
        private DSBackend db;
        private uint folderId;
        private uint operatorId;
        private DSMediaobject mediaobject;

        private Label labelType;
        private Label labelName;
        private Label labelURL;
        private Label labelMessage;
        private RadioButton radioRSS;
        private RadioButton radioWebsite;
        private RadioButton radioStream;
        private TextBox txtName;
        private TextBox txtURL;
        private Button btnOK;
        private Button btnCancel;

        public DSEditURL(DSMediaType type, string name, string url, DSBackend db, uint folderId, uint operatorId)
        {
            this.db = db;
            this.folderId = folderId;
            this.operatorId = operatorId;
            InitializeComponent();

            if (!string.IsNullOrEmpty(name))
            {
                mediaobject = db.MediaObjectAt(name, folderId);
            }
            txtName.Text = name ?? "";
            txtURL.Text = url ?? "";
            radioWebsite.Checked = type == DSMediaType.Website;
            radioStream.Checked = type == DSMediaType.Stream;
            radioRSS.Checked = !radioWebsite.Checked && !radioStream.Checked;
            this.Text = mediaobject == null ? "New link" : "Edit link";
        }

        private DSMediaType SelectedType
        {
            get
            {
                if (radioWebsite.Checked)
                    return DSMediaType.Website;
                if (radioStream.Checked)
                    return DSMediaType.Stream;
                return DSMediaType.RSS;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string url = txtURL.Text.Trim();
            DSMediaType type = SelectedType;
            if (type != DSMediaType.Stream && url.Length > 0 && !url.Contains("://"))
            {
                url = "http://" + url;
            }

            DSEditText.Save(this, txtName, labelMessage, db, folderId, operatorId, mediaobject, delegate
            {
                if (url.Length == 0)
                {
                    labelMessage.Text = "Please enter an address.";
                    txtURL.Select();
                    return false;
                }
                return true;
            }, delegate(DSMediaobject obj)
            {
                obj.FileSize = 0;
                obj.Type = type;
                obj.RSSUrl = type == DSMediaType.RSS ? url : "";
                obj.WebsiteUrl = type == DSMediaType.Website ? url : "";
                obj.StreamUrl = type == DSMediaType.Stream ? url : "";
            });
        }

        private void InitializeComponent()
        {
            this.labelType = new Label();
            this.labelName = new Label();
            this.labelURL = new Label();
            this.labelMessage = new Label();
            this.radioRSS = new RadioButton();
            this.radioWebsite = new RadioButton();
            this.radioStream = new RadioButton();
            this.txtName = new TextBox();
            this.txtURL = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelType
            // 
            this.labelType.Location = new Point(12, 15);
            this.labelType.Size = new Size(60, 20);
            this.labelType.Text = "Type";
            this.labelType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // radioRSS
            // 
            this.radioRSS.Location = new Point(78, 15);
            this.radioRSS.Size = new Size(90, 20);
            this.radioRSS.Text = "RSS feed";
            this.radioRSS.TabIndex = 0;
            // 
            // radioWebsite
            // 
            this.radioWebsite.Location = new Point(174, 15);
            this.radioWebsite.Size = new Size(90, 20);
            this.radioWebsite.Text = "Website";
            this.radioWebsite.TabIndex = 1;
            // 
            // radioStream
            // 
            this.radioStream.Location = new Point(270, 15);
            this.radioStream.Size = new Size(90, 20);
            this.radioStream.Text = "Stream";
            this.radioStream.TabIndex = 2;
            // 
            // labelName
            // 
            this.labelName.Location = new Point(12, 45);
            this.labelName.Size = new Size(60, 20);
            this.labelName.Text = "Name";
            this.labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.Location = new Point(78, 45);
            this.txtName.Size = new Size(330, 20);
            this.txtName.TabIndex = 3;
            // 
            // labelURL
            // 
            this.labelURL.Location = new Point(12, 75);
            this.labelURL.Size = new Size(60, 20);
            this.labelURL.Text = "Address";
            this.labelURL.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtURL
            // 
            this.txtURL.Location = new Point(78, 75);
            this.txtURL.Size = new Size(330, 20);
            this.txtURL.TabIndex = 4;
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 103);
            this.labelMessage.Size = new Size(396, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(252, 128);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 5;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(333, 128);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 6;
            // 
            // DSEditURL
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(420, 165);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.radioRSS);
            this.Controls.Add(this.radioWebsite);
            this.Controls.Add(this.radioStream);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelURL);
            this.Controls.Add(this.txtURL);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSEditURL";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
