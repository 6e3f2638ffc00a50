using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Asks which licence is to be entered: closes with No for the viewer licence, Yes for the
    /// jukebox licence, Cancel for none.
    /// </summary>
    public class LicenseSelectDialog : Form
    {
        private Label labelQuestion;
        private Button btnViewer;
        private Button btnJukebox;
        private Button btnCancel;

        public LicenseSelectDialog()
        {
            this.labelQuestion = new Label();
            this.btnViewer = new Button();
            this.btnJukebox = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.labelQuestion.AutoSize = true;
            this.labelQuestion.Location = new Point(12, 15);
            this.labelQuestion.Text = "Which license do you want to enter?";
            this.labelQuestion.Name = "labelQuestion";

            this.btnViewer.Location = new Point(12, 45);
            this.btnViewer.Size = new Size(100, 23);
            this.btnViewer.Text = "Viewer";
            this.btnViewer.DialogResult = DialogResult.No;
            this.btnViewer.Name = "btnViewer";

            this.btnJukebox.Location = new Point(118, 45);
            this.btnJukebox.Size = new Size(100, 23);
            this.btnJukebox.Text = "Jukebox";
            this.btnJukebox.DialogResult = DialogResult.Yes;
            this.btnJukebox.Name = "btnJukebox";

            this.btnCancel.Location = new Point(224, 45);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";

            this.AcceptButton = this.btnViewer;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(311, 80);
            this.Controls.Add(this.labelQuestion);
            this.Controls.Add(this.btnViewer);
            this.Controls.Add(this.btnJukebox);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Application.ProductName;
            this.Name = "LicenseSelectDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
