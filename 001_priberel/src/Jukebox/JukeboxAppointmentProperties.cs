/*
 * Shows a dialog that edits one jukebox Appointment passed in by the caller. The constructor
 * builds the controls and fills the drop-down with playlist names and then timeline names. The
 * Load event then copies the appointment's values into the controls. Only the OK button writes the
 * controls back into the same Appointment through SaveChild; Cancel closes without writing
 * anything, and DialogResult records which button closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.Helper;

namespace priberel.Jukebox
{
    public class JukeboxAppointmentProperties : Form
    {
        /// <summary>
        /// The appointment being edited; SaveChild writes the accepted values straight into it.
        /// </summary>
        Appointment Child;

        #region Inizializzazione dati

        public JukeboxAppointmentProperties(Appointment Child)
        {
            this.Child = Child;
            InitializeComponent();
            // LoadChild picks the entry by setting the combo's Text, so the names must already be
            // in the list when Load fires.
            this.LoadTimelinesAndPlaylists();
            this.Load += new EventHandler(JukeboxAppointmentProperties_Load);
        }

        void JukeboxAppointmentProperties_Load(object sender, EventArgs e)
        {
            this.LoadChild();
        }

        private void LoadChild()
        {
            this.check_loop.Checked = this.Child.Loop;

            if (this.Child.Timeline != null)
            {
                this.comboPlaylists.Text = Child.Timeline.Name;
            }
            // When both a timeline and a playlist are set, the playlist name wins because it is
            // assigned second.
            if (this.Child.Playlist != null)
            {
                this.comboPlaylists.Text = Child.Playlist.Name;
            }

            this.timeBegin.Value = this.Child.StartDate;
            this.timeEnd.Value = this.Child.EndDate;
            this.check_series.Checked = this.Child.Series;
            this.monday.Checked = this.Child.Monday;
            this.tuesday.Checked = this.Child.Tuesday;
            this.wednesday.Checked = this.Child.Wednesday;
            this.thursday.Checked = this.Child.Thursday;
            this.friday.Checked = this.Child.Friday;
            this.saturday.Checked = this.Child.Saturday;
            this.sunday.Checked = this.Child.Sunday;

            // The saved expiration date is shown only when it is in use.
            if (this.Child.ExpirationDateUsed)
            {
                this.check_expiration_date.Checked = true;
                this.date_expiration.Value = this.Child.ExpirationDate;
            }
            else
            {
                this.check_expiration_date.Checked = false;
                // With no expiration stored, the picker is preset one month ahead. The Appointment
                // itself is untouched until OK is pressed.
                this.date_expiration.Value = DateTime.Now.AddMonths(1);
            }
        }

        private void LoadTimelinesAndPlaylists()
        {
            // This also removes the two placeholder items that InitializeComponent loads from
            // resources.
            this.comboPlaylists.Items.Clear();
            
            foreach (WingsPlatinumPlaylist item in Program.CurrentProject.WingsPlaylists)
            {
                // Each playlist is refreshed before its name is listed.
                item.UpdateListViewItem();
                this.comboPlaylists.Items.Add(item.Name);
            }
            
            // Any exception while reading the parent's timelines is swallowed, so the list may end
            // with only the playlists or only some of the timelines.
            try
            {
                if (Program.CurrentProject.ParentWP != null)
                    foreach (WingsPlatinumTimeline item in Program.CurrentProject.ParentWP.Timelines)
                    {
                        this.comboPlaylists.Items.Add(item.Name);
                    }
            }
            catch
            { }
        }

        /// <summary>
        /// Runs only from the OK button.
        /// </summary>
        private void SaveChild()
        {
            this.Child.Loop = this.check_loop.Checked;
            // Only the hour and minute come from the picker, and seconds are forced to zero. The
            // stored day is kept. For example, a picker showing 14:37:52 saves 14:37:00 on the
            // appointment's existing day.
            this.Child.StartDate = new DateTime(this.Child.StartDate.Year, this.Child.StartDate.Month, this.Child.StartDate.Day,
                this.timeBegin.Value.Hour, this.timeBegin.Value.Minute, 0);
            this.Child.EndDate = new DateTime(this.Child.EndDate.Year, this.Child.EndDate.Month, this.Child.EndDate.Day,
                this.timeEnd.Value.Hour, this.timeEnd.Value.Minute, 0);
            // Title stores the chosen playlist or timeline name. The Timeline and Playlist
            // properties are not changed here.
            this.Child.Title = this.comboPlaylists.Text;
            this.Child.Series = this.check_series.Checked;
            this.Child.Monday = this.monday.Checked;
            this.Child.Tuesday = this.tuesday.Checked;
            this.Child.Wednesday = this.wednesday.Checked;
            this.Child.Thursday = this.thursday.Checked;
            this.Child.Friday = this.friday.Checked;
            this.Child.Saturday = this.saturday.Checked;
            this.Child.Sunday = this.sunday.Checked;

            // Whenever the series box is ticked, ExcludedDays is emptied. When it is unticked, the
            // old value stays.
            if (this.check_series.Checked)
                this.Child.ExcludedDays = "";

            this.Child.ExpirationDateUsed = this.check_expiration_date.Checked;
            if (this.check_expiration_date.Checked)
                this.Child.ExpirationDate = this.date_expiration.Value;
            else
                this.Child.ExpirationDate = DateTime.Today;
        }

        #endregion

        #region Complicazioni GUI

        private void check_series_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group box also disables the weekday boxes and expiration controls
            // inside it.
            this.gb_series.Enabled = this.check_series.Checked;
        }

        private void check_expiration_date_CheckedChanged(object sender, EventArgs e)
        {
            // The date picker can only be edited while the expiration box is ticked.
            this.date_expiration.Enabled = this.check_expiration_date.Checked;
        }

        #endregion

        #region Gestione eventi tasti

        /// <summary>
        /// Enter also triggers this, because btnOK is the form's AcceptButton.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.SaveChild();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Esc also triggers this, because btnCancel is the form's CancelButton.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Windows Form: disposizione controlli sulla form

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is released only on an explicit Dispose, not from the
            // finalizer path.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JukeboxAppointmentProperties));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.timeEnd = new System.Windows.Forms.DateTimePicker();
            this.timeBegin = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.comboPlaylists = new System.Windows.Forms.ComboBox();
            this.check_loop = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gb_series = new System.Windows.Forms.GroupBox();
            this.check_expiration_date = new System.Windows.Forms.CheckBox();
            this.date_expiration = new System.Windows.Forms.DateTimePicker();
            this.sunday = new System.Windows.Forms.CheckBox();
            this.wednesday = new System.Windows.Forms.CheckBox();
            this.thursday = new System.Windows.Forms.CheckBox();
            this.friday = new System.Windows.Forms.CheckBox();
            this.saturday = new System.Windows.Forms.CheckBox();
            this.tuesday = new System.Windows.Forms.CheckBox();
            this.monday = new System.Windows.Forms.CheckBox();
            this.check_series = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.gb_series.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.timeEnd);
            this.groupBox1.Controls.Add(this.timeBegin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboPlaylists);
            this.groupBox1.Controls.Add(this.check_loop);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // timeEnd
            // 
            resources.ApplyResources(this.timeEnd, "timeEnd");
            this.timeEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.timeEnd.Name = "timeEnd";
            this.timeEnd.ShowUpDown = true;
            // 
            // timeBegin
            // 
            resources.ApplyResources(this.timeBegin, "timeBegin");
            this.timeBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.timeBegin.Name = "timeBegin";
            this.timeBegin.ShowUpDown = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboPlaylists
            // 
            this.comboPlaylists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlaylists.Items.AddRange(new object[] {
            resources.GetString("comboPlaylists.Items"),
            resources.GetString("comboPlaylists.Items1")});
            resources.ApplyResources(this.comboPlaylists, "comboPlaylists");
            this.comboPlaylists.Name = "comboPlaylists";
            // 
            // check_loop
            // 
            resources.ApplyResources(this.check_loop, "check_loop");
            this.check_loop.Name = "check_loop";
            this.check_loop.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gb_series
            // 
            this.gb_series.Controls.Add(this.check_expiration_date);
            this.gb_series.Controls.Add(this.date_expiration);
            this.gb_series.Controls.Add(this.sunday);
            this.gb_series.Controls.Add(this.wednesday);
            this.gb_series.Controls.Add(this.thursday);
            this.gb_series.Controls.Add(this.friday);
            this.gb_series.Controls.Add(this.saturday);
            this.gb_series.Controls.Add(this.tuesday);
            this.gb_series.Controls.Add(this.monday);
            resources.ApplyResources(this.gb_series, "gb_series");
            this.gb_series.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_series.Name = "gb_series";
            this.gb_series.TabStop = false;
            // 
            // check_expiration_date
            // 
            resources.ApplyResources(this.check_expiration_date, "check_expiration_date");
            this.check_expiration_date.Name = "check_expiration_date";
            this.check_expiration_date.UseVisualStyleBackColor = true;
            this.check_expiration_date.CheckedChanged += new System.EventHandler(this.check_expiration_date_CheckedChanged);
            // 
            // date_expiration
            // 
            resources.ApplyResources(this.date_expiration, "date_expiration");
            this.date_expiration.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.date_expiration.Name = "date_expiration";
            this.date_expiration.Value = new System.DateTime(2007, 7, 17, 0, 0, 0, 0);
            // 
            // sunday
            // 
            resources.ApplyResources(this.sunday, "sunday");
            this.sunday.Name = "sunday";
            this.sunday.UseVisualStyleBackColor = true;
            // 
            // wednesday
            // 
            resources.ApplyResources(this.wednesday, "wednesday");
            this.wednesday.Name = "wednesday";
            this.wednesday.UseVisualStyleBackColor = true;
            // 
            // thursday
            // 
            resources.ApplyResources(this.thursday, "thursday");
            this.thursday.Name = "thursday";
            this.thursday.UseVisualStyleBackColor = true;
            // 
            // friday
            // 
            resources.ApplyResources(this.friday, "friday");
            this.friday.Name = "friday";
            this.friday.UseVisualStyleBackColor = true;
            // 
            // saturday
            // 
            resources.ApplyResources(this.saturday, "saturday");
            this.saturday.Name = "saturday";
            this.saturday.UseVisualStyleBackColor = true;
            // 
            // tuesday
            // 
            resources.ApplyResources(this.tuesday, "tuesday");
            this.tuesday.Name = "tuesday";
            this.tuesday.UseVisualStyleBackColor = true;
            // 
            // monday
            // 
            resources.ApplyResources(this.monday, "monday");
            this.monday.Name = "monday";
            this.monday.UseVisualStyleBackColor = true;
            // 
            // check_series
            // 
            resources.ApplyResources(this.check_series, "check_series");
            this.check_series.Name = "check_series";
            this.check_series.UseVisualStyleBackColor = true;
            this.check_series.CheckedChanged += new System.EventHandler(this.check_series_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Image = global::priberel.Properties.Resources.delete2;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Image = global::priberel.Properties.Resources.check;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // JukeboxAppointmentProperties
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.check_series);
            this.Controls.Add(this.gb_series);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "JukeboxAppointmentProperties";
            this.ShowIcon = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gb_series.ResumeLayout(false);
            this.gb_series.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gb_series;
        private System.Windows.Forms.CheckBox sunday;
        private System.Windows.Forms.CheckBox wednesday;
        private System.Windows.Forms.CheckBox thursday;
        private System.Windows.Forms.CheckBox friday;
        private System.Windows.Forms.CheckBox saturday;
        private System.Windows.Forms.CheckBox monday;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox check_loop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboPlaylists;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox check_series;
        private System.Windows.Forms.CheckBox tuesday;
        private System.Windows.Forms.DateTimePicker date_expiration;
        private System.Windows.Forms.CheckBox check_expiration_date;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DateTimePicker timeEnd;
        private System.Windows.Forms.DateTimePicker timeBegin;
        #endregion
    }
}
