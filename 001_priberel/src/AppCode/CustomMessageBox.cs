using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.AppCode
{
    /// <summary>
    /// Message window for errors raised while a command runs. It is sized to the project's
    /// resolution (a third of its width, a quarter of its height, never smaller than 320x160), so
    /// the text stays readable on small and large panels alike, and closes with its OK button.
    /// </summary>
    public class CustomMessageBox : Form
    {
        private Label labelMessage;
        private Button buttonOK;

        public CustomMessageBox(string message, string caption, Size resolution)
        {
            this.SuspendLayout();

            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;

            int width = Math.Max(320, resolution.Width / 3);
            int height = Math.Max(160, resolution.Height / 4);
            this.ClientSize = new Size(width, height);

            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Size = new Size(90, 30);
            this.buttonOK.Location = new Point((width - this.buttonOK.Width) / 2, height - this.buttonOK.Height - 10);
            this.buttonOK.Anchor = AnchorStyles.Bottom;

            this.labelMessage = new Label();
            this.labelMessage.Text = message;
            this.labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.labelMessage.AutoSize = false;
            this.labelMessage.Location = new Point(10, 10);
            this.labelMessage.Size = new Size(width - 20, this.buttonOK.Top - 20);
            this.labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOK);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;

            this.ResumeLayout(false);
        }
    }
}
