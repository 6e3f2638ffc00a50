using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using SharedLibrary.Components;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Creates or edits a text media object in a folder of the signage database. With an empty
    /// name a new object is made; otherwise the object of that name in the folder is changed.
    /// The name must not be taken by another medium of the folder.
    /// </summary>
    public class DSEditText : System.Windows.Forms.Form
    {
        private DSBackend db;
        private uint folderId;
        private uint operatorId;
        private DSMediaobject mediaobject;

        private Label labelName;
        private Label labelText;
        private Label labelMessage;
        private TextBox txtName;
        private TextBox txtText;
        private Button btnOK;
        private Button btnCancel;

        public DSEditText(string name, string text, DSBackend db, uint folderId, uint operatorId)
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
            txtText.Text = text ?? "";
            this.Text = mediaobject == null ? "New text" : "Edit text";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Save(this, txtName, labelMessage, db, folderId, operatorId, mediaobject, null, delegate(DSMediaobject obj)
            {
                obj.FileSize = Encoding.UTF8.GetByteCount(txtText.Text);
                obj.Type = DSMediaType.Text;
                obj.TextobjectText = txtText.Text;
            });
        }

        /// <summary>
        /// The OK of the media dialogs (text, link, live video): the name must be given, pass the
        /// dialog's own check (when it has one) and not be taken by another medium of the folder.
        /// The edited object, or a new one of the folder and operator, then gets the name and what
        /// fill sets and is saved; the dialog closes with OK, or shows the error and stays open.
        /// </summary>
        internal static void Save(Form dialog, TextBox txtName, Label labelMessage, DSBackend db, uint folderId, uint operatorId,
            DSMediaobject mediaobject, Func<bool> check, Action<DSMediaobject> fill)
        {
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                labelMessage.Text = RM.GetString("ERROR_NAME");
                txtName.Select();
                return;
            }
            if (check != null && !check())
                return;

            DSMediaobject other = db.MediaObjectAt(name, folderId);
            if (other != null && (mediaobject == null || other.ID != mediaobject.ID))
            {
                labelMessage.Text = "A medium named \"" + name + "\" exists in this folder already.";
                txtName.Select();
                txtName.SelectAll();
                return;
            }

            DSMediaobject obj = mediaobject;
            if (obj == null)
            {
                obj = new DSMediaobject(0);
                obj.CreationDate = DateTime.Now;
                obj.FatherFolderId = folderId;
                obj.OperatorId = operatorId;
            }
            obj.MediaName = name;
            obj.FullName = name;
            fill(obj);

            bool success = mediaobject == null ? db.InsertMediaObject(obj) : db.UpdateMediaObject(obj);
            if (!success)
            {
                labelMessage.Text = RM.GetString("DB_ERROR");
                return;
            }
            dialog.DialogResult = DialogResult.OK;
            dialog.Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelText = new Label();
            this.labelMessage = new Label();
            this.txtName = new TextBox();
            this.txtText = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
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
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(78, 15);
            this.txtName.Size = new Size(330, 20);
            this.txtName.TabIndex = 0;
            // 
            // labelText
            // 
            this.labelText.Location = new Point(12, 45);
            this.labelText.Size = new Size(60, 20);
            this.labelText.Text = "Text";
            this.labelText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtText
            // 
            this.txtText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtText.AcceptsReturn = true;
            this.txtText.Multiline = true;
            this.txtText.ScrollBars = ScrollBars.Vertical;
            this.txtText.Location = new Point(78, 45);
            this.txtText.Size = new Size(330, 150);
            this.txtText.TabIndex = 1;
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 202);
            this.labelMessage.Size = new Size(396, 20);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(252, 228);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(333, 228);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 3;
            // 
            // DSEditText
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(420, 265);
            this.MinimumSize = new Size(360, 240);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSEditText";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
