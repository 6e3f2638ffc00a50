using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Edits how long a playlist entry plays and whether its sound is muted. The duration is
    /// given in seconds (tenths allowed); "Default" takes the default page duration. For media
    /// that may run endlessly, "Endless" sets the duration to 0, which plays the entry until the
    /// playlist moves on by itself. Without showDuration only the mute setting is offered and
    /// the duration stays as given.
    /// </summary>
    public class DSDurationDialog : Form
    {
        private long initialDuration;
        private long defaultDuration;
        private bool showDuration;
        private bool durationChanged;

        private Label labelDuration;
        private Label labelSeconds;
        private NumericUpDown numDuration;
        private Button btnDefault;
        private CheckBox chkEndless;
        private CheckBox chkMuteAudio;
        private Button btnOK;
        private Button btnCancel;

        public DSDurationDialog(long durationInMilliseconds, long defaultDurationInMilliseconds, bool endless, bool muteAudio, bool showDuration)
        {
            this.initialDuration = Math.Max(0, durationInMilliseconds);
            this.defaultDuration = Math.Max(0, defaultDurationInMilliseconds);
            this.showDuration = showDuration;
            InitializeComponent();

            SetSeconds(initialDuration);
            chkEndless.Visible = endless && showDuration;
            chkEndless.Checked = endless && initialDuration == 0;
            numDuration.Enabled = btnDefault.Enabled = !chkEndless.Checked;
            chkMuteAudio.Checked = muteAudio;
            labelDuration.Visible = labelSeconds.Visible = numDuration.Visible = btnDefault.Visible = showDuration;
            numDuration.ValueChanged += new EventHandler(numDuration_ValueChanged);
        }

        public long DurationInMilliseconds
        {
            get
            {
                if (!showDuration)
                    return initialDuration;
                if (chkEndless.Visible && chkEndless.Checked)
                    return 0;
                // An untouched value keeps the exact milliseconds it came with.
                if (!durationChanged)
                    return initialDuration;
                return (long)Math.Round(numDuration.Value * 1000);
            }
        }

        public bool MuteAudio
        {
            get { return chkMuteAudio.Checked; }
        }

        private void SetSeconds(long milliseconds)
        {
            decimal seconds = Math.Round((decimal)milliseconds / 1000, 1);
            numDuration.Value = Math.Max(numDuration.Minimum, Math.Min(numDuration.Maximum, seconds));
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            SetSeconds(defaultDuration);
            durationChanged = true;
        }

        private void numDuration_ValueChanged(object sender, EventArgs e)
        {
            durationChanged = true;
        }

        private void chkEndless_CheckedChanged(object sender, EventArgs e)
        {
            numDuration.Enabled = btnDefault.Enabled = !chkEndless.Checked;
        }

        private void InitializeComponent()
        {
            this.labelDuration = new Label();
            this.labelSeconds = new Label();
            this.numDuration = new NumericUpDown();
            this.btnDefault = new Button();
            this.chkEndless = new CheckBox();
            this.chkMuteAudio = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDuration
            // 
            this.labelDuration.Location = new Point(12, 15);
            this.labelDuration.Size = new Size(70, 20);
            this.labelDuration.Text = "Duration";
            this.labelDuration.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDuration
            // 
            this.numDuration.DecimalPlaces = 1;
            this.numDuration.Increment = 1;
            this.numDuration.Minimum = 0;
            this.numDuration.Maximum = 86400;
            this.numDuration.Location = new Point(88, 15);
            this.numDuration.Size = new Size(90, 20);
            this.numDuration.TabIndex = 0;
            // 
            // labelSeconds
            // 
            this.labelSeconds.Location = new Point(182, 15);
            this.labelSeconds.Size = new Size(30, 20);
            this.labelSeconds.Text = "s";
            this.labelSeconds.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new Point(216, 13);
            this.btnDefault.Size = new Size(75, 24);
            this.btnDefault.Text = "Default";
            this.btnDefault.TabIndex = 1;
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            // 
            // chkEndless
            // 
            this.chkEndless.Location = new Point(88, 42);
            this.chkEndless.Size = new Size(200, 20);
            this.chkEndless.Text = "Endless";
            this.chkEndless.TabIndex = 2;
            this.chkEndless.CheckedChanged += new EventHandler(this.chkEndless_CheckedChanged);
            // 
            // chkMuteAudio
            // 
            this.chkMuteAudio.Location = new Point(88, 68);
            this.chkMuteAudio.Size = new Size(200, 20);
            this.chkMuteAudio.Text = "Mute audio";
            this.chkMuteAudio.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(135, 100);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(216, 100);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 5;
            // 
            // DSDurationDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(303, 137);
            this.Controls.Add(this.labelDuration);
            this.Controls.Add(this.numDuration);
            this.Controls.Add(this.labelSeconds);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.chkEndless);
            this.Controls.Add(this.chkMuteAudio);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSDurationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Playback";
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
