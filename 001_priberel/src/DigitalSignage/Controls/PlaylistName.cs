using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using SharedLibrary.Components;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Asks for the name to save a playlist under. The name must not be empty, must not be
    /// taken by another playlist and must not start like the names of unnamed playlists.
    /// </summary>
    public class PlaylistName : Form
    {
        private const string unnamedPrefix = "unnamed";
        private DSBackend db;

        private Label labelName;
        private Label labelMessage;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public PlaylistName(DSBackend db)
        {
            this.db = db;
            InitializeComponent();
        }

        public string NewPlaylistName
        {
            get { return txtName.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = NewPlaylistName;
            if (name.Length == 0 || name.StartsWith(unnamedPrefix, StringComparison.OrdinalIgnoreCase))
            {
                labelMessage.Text = RM.GetString("ERROR_NAME");
                txtName.Select();
                return;
            }
            if (db.PlaylistByName(name) != null)
            {
                labelMessage.Text = "A playlist named \"" + name + "\" exists already.";
                txtName.Select();
                txtName.SelectAll();
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelMessage = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new Point(12, 15);
            this.labelName.Size = new Size(90, 20);
            this.labelName.Text = "Playlist name";
            this.labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.Location = new Point(108, 15);
            this.txtName.Size = new Size(240, 20);
            this.txtName.TabIndex = 0;
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = Color.Firebrick;
            this.labelMessage.Location = new Point(12, 42);
            this.labelMessage.Size = new Size(336, 30);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(192, 78);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 1;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(273, 78);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 2;
            // 
            // PlaylistName
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 115);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlaylistName";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Save playlist";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
