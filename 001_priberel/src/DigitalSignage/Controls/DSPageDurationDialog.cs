using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.Helper;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Edits how long each page of a document is shown, in seconds (tenths allowed), and shows
    /// the resulting time for all pages.
    /// </summary>
    public class DSPageDurationDialog : Form
    {
        private int pageCount;
        private uint initialDuration;
        private bool durationChanged;

        private Label labelPageDuration;
        private Label labelSeconds;
        private Label labelTotal;
        private NumericUpDown numPageDuration;
        private Button btnOK;
        private Button btnCancel;

        public DSPageDurationDialog(uint pageDurationInMilliseconds, int pageCount)
        {
            this.pageCount = Math.Max(0, pageCount);
            this.initialDuration = pageDurationInMilliseconds;
            InitializeComponent();
            decimal seconds = Math.Round((decimal)pageDurationInMilliseconds / 1000, 1);
            numPageDuration.Value = Math.Max(numPageDuration.Minimum, Math.Min(numPageDuration.Maximum, seconds));
            durationChanged = numPageDuration.Value != seconds;
            UpdateTotal();
        }

        public uint DurationInMilliseconds
        {
            get
            {
                // An untouched value keeps the exact milliseconds it came with.
                if (!durationChanged)
                    return initialDuration;
                return (uint)Math.Round(numPageDuration.Value * 1000);
            }
        }

        private void UpdateTotal()
        {
            labelTotal.Text = pageCount + " pages: " + ValueProcessor.MillisecondsToTime((long)DurationInMilliseconds * pageCount);
        }

        private void numPageDuration_ValueChanged(object sender, EventArgs e)
        {
            durationChanged = true;
            UpdateTotal();
        }

        private void InitializeComponent()
        {
            this.labelPageDuration = new Label();
            this.labelSeconds = new Label();
            this.labelTotal = new Label();
            this.numPageDuration = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPageDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPageDuration
            // 
            this.labelPageDuration.Location = new Point(12, 15);
            this.labelPageDuration.Size = new Size(100, 20);
            this.labelPageDuration.Text = "Time per page";
            this.labelPageDuration.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numPageDuration
            // 
            this.numPageDuration.DecimalPlaces = 1;
            this.numPageDuration.Minimum = 0.1M;
            this.numPageDuration.Maximum = 86400;
            this.numPageDuration.Location = new Point(118, 15);
            this.numPageDuration.Size = new Size(90, 20);
            this.numPageDuration.TabIndex = 0;
            this.numPageDuration.ValueChanged += new EventHandler(this.numPageDuration_ValueChanged);
            // 
            // labelSeconds
            // 
            this.labelSeconds.Location = new Point(212, 15);
            this.labelSeconds.Size = new Size(30, 20);
            this.labelSeconds.Text = "s";
            this.labelSeconds.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelTotal
            // 
            this.labelTotal.Location = new Point(12, 45);
            this.labelTotal.Size = new Size(279, 20);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(135, 75);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(216, 75);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 2;
            // 
            // DSPageDurationDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(303, 112);
            this.Controls.Add(this.labelPageDuration);
            this.Controls.Add(this.numPageDuration);
            this.Controls.Add(this.labelSeconds);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSPageDurationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Page duration";
            ((System.ComponentModel.ISupportInitialize)(this.numPageDuration)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
