/*
 * Edits the weekly recurrence of a digital signage appointment and expands it into a list of child
 * appointments. The constructor resolves the series root, loading the parent from the backend when
 * the given appointment is itself a child. It then moves the root to the chosen start and end
 * times and checks one weekday box for each day found in the existing series dates. OK and the
 * reset button both call InsertSerieAppointments, which writes the end-date settings back onto the
 * root and fills ChildAppointments with one clone per matching day. Delete series leaves that list
 * empty instead.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Drawing;

using System.Collections.Generic;

using SharedLibrary.Components;
using priberel.DigitalSignage.Database;

#endregion

namespace priberel.DigitalSignage.Forms
{
    public class DSSeriesDialog : System.Windows.Forms.Form
    {
        private DSBackend db;

        /// <summary>
        /// Series root; the constructor and InsertSerieAppointments change it in place, so the
        /// caller's object sees the edits.
        /// </summary>
        private DSAppointment appointment;        
        /// <summary>
        /// Null until OK, reset or delete series runs, so a cancelled dialog leaves it null; delete
        /// series leaves it empty.
        /// </summary>
        private List<DSAppointment> childAppointments;

        public DSAppointment Appointment
        {
            get
            {
                return this.appointment;
            }
        }

        public List<DSAppointment> ChildAppointments
        {
            get
            {
                return this.childAppointments;
            }
        }
        
        /// <summary>
        /// Only the hour and minute of endTime are used, on the start day. For example, a start at
        /// 09:00 and an endTime of 10:30 give an EndDate of 10:30 on the same day, with seconds set
        /// to zero.
        /// </summary>
        public DSSeriesDialog(DSAppointment app, DateTime startDate, DateTime endTime, List<DateTime> seriesDates)
        {
            this.InitializeComponent();

            this.db = Program.DigitalSignageDBAdmin;

            // A nonzero parent id marks app as a child, so the edits go to the root fetched from
            // db rather than to the child.
            if (app.ParentSeriesAppointmentId != 0)
                this.appointment = db.AppointmentAt(app.ParentSeriesAppointmentId);
            else
                this.appointment = app;

            this.appointment.StartDate = startDate;
            this.appointment.EndDate = new DateTime(this.appointment.StartDate.Year, this.appointment.StartDate.Month, this.appointment.StartDate.Day, endTime.Hour, endTime.Minute, 0);
            
            // The button is only enabled here when existing series dates are passed in; nothing in
            // this code disables it.
            if (seriesDates != null && seriesDates.Count > 0)
            {                
                this.btnDeleteSeries.Enabled = true;
            }
            
            // Clears every box first, so only weekdays that occur in seriesDates end up checked.
            this.monday.Checked = this.tuesday.Checked = this.wednesday.Checked = this.thursday.Checked = this.friday.Checked = this.saturday.Checked = this.sunday.Checked = false;
            
            if (seriesDates != null)
            {
                foreach (DateTime d in seriesDates)
                {
                    switch (d.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            this.monday.Checked = true;
                            break;
                        case DayOfWeek.Tuesday:
                            this.tuesday.Checked = true;
                            break;
                        case DayOfWeek.Wednesday:
                            this.wednesday.Checked = true;
                            break;
                        case DayOfWeek.Thursday:
                            this.thursday.Checked = true;
                            break;
                        case DayOfWeek.Friday:
                            this.friday.Checked = true;
                            break;
                        case DayOfWeek.Saturday:
                            this.saturday.Checked = true;
                            break;
                        case DayOfWeek.Sunday:
                            this.sunday.Checked = true;
                            break;
                    }
                }
            }

            // The end-date radios and picker are read from app, not from the resolved root.
            this.radioNoEndDate.Checked = !app.ExpirationDateUsed;
            this.radioEndDate.Checked = this.dateTimePickerEndDate.Enabled = app.ExpirationDateUsed;
            this.dateTimePickerEndDate.Value = app.ExpirationDate;            
        }

        /// <summary>
        /// Regenerates the children after confirmation but sets no DialogResult, so the dialog
        /// stays open and the end-date check in btnOK_Click is skipped.
        /// </summary>
        private void btnResetExcludedDays_Click(object sender, System.EventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show(RM.GetString("QUESTION_SURE"), "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
            {
                InsertSerieAppointments();
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Compares full DateTime values, time of day included. On failure the picker is reset
            // to the start, the picker gets focus, and the dialog stays open.
            if (this.appointment.StartDate > this.dateTimePickerEndDate.Value)
            {
                System.Windows.Forms.MessageBox.Show("End date must be after start date (" + this.appointment.StartDate.ToShortDateString() + ")!");
                this.dateTimePickerEndDate.Value = this.appointment.StartDate;
                this.dateTimePickerEndDate.Select();
                return;
            }

            InsertSerieAppointments();

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// This handler runs after the button's designer DialogResult of Cancel has been applied,
        /// so the OK set here is the final result.
        /// </summary>
        private void btnDeleteSeries_Click(object sender, System.EventArgs e)
        {
            //delete series                        
            this.childAppointments = new List<DSAppointment>();
            this.DialogResult = DialogResult.OK;            
        }

        #region Serie Changed
        /// <summary>
        /// Keeps the two radios opposite each other and enables the picker only when an end date is
        /// chosen.
        /// </summary>
        private void radioNoEndDate_CheckedChanged(object sender, System.EventArgs e)
        {
            this.dateTimePickerEndDate.Enabled = this.radioEndDate.Checked = !this.radioNoEndDate.Checked;
        }

        private void radioEndDate_CheckedChanged(object sender, System.EventArgs e)
        {            
            if (this.radioEndDate.Checked)
            {
                this.radioNoEndDate.Checked = false;
            }
        }
        #endregion

        #region Logic
        /// <summary>
        /// Generation starts the day after the root's start, so the root is never cloned as its own
        /// child.
        /// </summary>
        private void InsertSerieAppointments()
        {
            DateTime startDate = this.appointment.StartDate.AddDays(1);

            // Must run before the loop, because the loop bound reads appointment.ExpirationDate.
            this.appointment.ExpirationDateUsed = this.radioEndDate.Checked;
            this.appointment.ExpirationDate = dateTimePickerEndDate.Value;
            this.appointment.Updated = DateTime.Now;
            
            List<DayOfWeek> dayOfWeek = new List<DayOfWeek>();

            if (monday.Checked) dayOfWeek.Add(DayOfWeek.Monday);
            if (tuesday.Checked) dayOfWeek.Add(DayOfWeek.Tuesday);
            if (wednesday.Checked) dayOfWeek.Add(DayOfWeek.Wednesday);
            if (thursday.Checked) dayOfWeek.Add(DayOfWeek.Thursday);
            if (friday.Checked) dayOfWeek.Add(DayOfWeek.Friday);
            if (saturday.Checked) dayOfWeek.Add(DayOfWeek.Saturday);
            if (sunday.Checked) dayOfWeek.Add(DayOfWeek.Sunday);

            //last one year
            if (!appointment.ExpirationDateUsed)
                appointment.ExpirationDate = startDate.AddYears(1);

            // A fresh list on each call, so pressing reset replaces the earlier children rather
            // than adding to them.
            childAppointments = new List<DSAppointment>();

            // The bound is inclusive but includes the time of day, and t keeps the root's start
            // time. Example: with a root on Monday at 09:00, Monday and Wednesday checked, and an
            // end the next Wednesday at 00:00, the children are that Wednesday and the next
            // Monday. The final Wednesday at 09:00 is later than 00:00 and is left out.
            for (DateTime t = startDate; t <= this.appointment.ExpirationDate; t = t.AddDays(1))
            {
                if (dayOfWeek.Contains(t.DayOfWeek))
                {
                    DSAppointment serieApp = this.appointment.Clone();
                    serieApp.StartDate = t;
                    // Each child keeps the root's duration; a 09:00 to 10:30 root gives every
                    // child 1h30.
                    TimeSpan diffApp = this.appointment.EndDate - this.appointment.StartDate;
                    serieApp.EndDate = serieApp.StartDate.Add(diffApp);
                    serieApp.Color = this.appointment.Color;
                    serieApp.BorderColor = this.appointment.BorderColor;
                    // Links every child to the root's ID, which the constructor uses to find the
                    // root again.
                    serieApp.ParentSeriesAppointmentId = this.appointment.ID;
                    childAppointments.Add(serieApp);                    
                }
            }            
        }
        #endregion

        #region Component Designer generated code       
        /// <summary>
        /// Designer variables.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// InsertSerieAppointments reads each weekday box, and the constructor sets it.
        /// </summary>
        private System.Windows.Forms.CheckBox monday;
        private System.Windows.Forms.CheckBox tuesday;
        private System.Windows.Forms.CheckBox sunday;
        private System.Windows.Forms.CheckBox saturday;
        private System.Windows.Forms.CheckBox wednesday;
        private System.Windows.Forms.CheckBox friday;
        private System.Windows.Forms.CheckBox thursday;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioEndDate;
        private System.Windows.Forms.RadioButton radioNoEndDate;
        private System.Windows.Forms.Button btnResetExcludedDays;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDeleteSeries;
        #endregion
        
        #region Dispose
        /// <summary>
        /// Dispose all resources used by this class.
        /// </summary>
        /// <param name="disposing">Value indicating whether to dispose all resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holding the designer components is only disposed on an explicit
            // Dispose, not from a finalizer.
            if (disposing)
            {

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSSeriesDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.monday = new System.Windows.Forms.CheckBox();
            this.tuesday = new System.Windows.Forms.CheckBox();
            this.sunday = new System.Windows.Forms.CheckBox();
            this.saturday = new System.Windows.Forms.CheckBox();
            this.wednesday = new System.Windows.Forms.CheckBox();
            this.friday = new System.Windows.Forms.CheckBox();
            this.thursday = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnResetExcludedDays = new System.Windows.Forms.Button();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.radioEndDate = new System.Windows.Forms.RadioButton();
            this.radioNoEndDate = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDeleteSeries = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.monday);
            this.groupBox1.Controls.Add(this.tuesday);
            this.groupBox1.Controls.Add(this.sunday);
            this.groupBox1.Controls.Add(this.saturday);
            this.groupBox1.Controls.Add(this.wednesday);
            this.groupBox1.Controls.Add(this.friday);
            this.groupBox1.Controls.Add(this.thursday);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // monday
            // 
            this.monday.AccessibleDescription = null;
            this.monday.AccessibleName = null;
            resources.ApplyResources(this.monday, "monday");
            this.monday.BackgroundImage = null;
            this.monday.Font = null;
            this.monday.Name = "monday";
            this.monday.UseVisualStyleBackColor = true;
            // 
            // tuesday
            // 
            this.tuesday.AccessibleDescription = null;
            this.tuesday.AccessibleName = null;
            resources.ApplyResources(this.tuesday, "tuesday");
            this.tuesday.BackgroundImage = null;
            this.tuesday.Font = null;
            this.tuesday.Name = "tuesday";
            this.tuesday.UseVisualStyleBackColor = true;
            // 
            // sunday
            // 
            this.sunday.AccessibleDescription = null;
            this.sunday.AccessibleName = null;
            resources.ApplyResources(this.sunday, "sunday");
            this.sunday.BackgroundImage = null;
            this.sunday.Font = null;
            this.sunday.Name = "sunday";
            this.sunday.UseVisualStyleBackColor = true;
            // 
            // saturday
            // 
            this.saturday.AccessibleDescription = null;
            this.saturday.AccessibleName = null;
            resources.ApplyResources(this.saturday, "saturday");
            this.saturday.BackgroundImage = null;
            this.saturday.Font = null;
            this.saturday.Name = "saturday";
            this.saturday.UseVisualStyleBackColor = true;
            // 
            // wednesday
            // 
            this.wednesday.AccessibleDescription = null;
            this.wednesday.AccessibleName = null;
            resources.ApplyResources(this.wednesday, "wednesday");
            this.wednesday.BackgroundImage = null;
            this.wednesday.Font = null;
            this.wednesday.Name = "wednesday";
            this.wednesday.UseVisualStyleBackColor = true;
            // 
            // friday
            // 
            this.friday.AccessibleDescription = null;
            this.friday.AccessibleName = null;
            resources.ApplyResources(this.friday, "friday");
            this.friday.BackgroundImage = null;
            this.friday.Font = null;
            this.friday.Name = "friday";
            this.friday.UseVisualStyleBackColor = true;
            // 
            // thursday
            // 
            this.thursday.AccessibleDescription = null;
            this.thursday.AccessibleName = null;
            resources.ApplyResources(this.thursday, "thursday");
            this.thursday.BackgroundImage = null;
            this.thursday.Font = null;
            this.thursday.Name = "thursday";
            this.thursday.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.btnResetExcludedDays);
            this.groupBox2.Controls.Add(this.dateTimePickerEndDate);
            this.groupBox2.Controls.Add(this.radioEndDate);
            this.groupBox2.Controls.Add(this.radioNoEndDate);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btnResetExcludedDays
            // 
            this.btnResetExcludedDays.AccessibleDescription = null;
            this.btnResetExcludedDays.AccessibleName = null;
            resources.ApplyResources(this.btnResetExcludedDays, "btnResetExcludedDays");
            this.btnResetExcludedDays.BackgroundImage = null;
            this.btnResetExcludedDays.Font = null;
            this.btnResetExcludedDays.Name = "btnResetExcludedDays";
            this.btnResetExcludedDays.UseVisualStyleBackColor = true;
            this.btnResetExcludedDays.Click += new System.EventHandler(this.btnResetExcludedDays_Click);
            // 
            // dateTimePickerEndDate
            // 
            this.dateTimePickerEndDate.AccessibleDescription = null;
            this.dateTimePickerEndDate.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerEndDate, "dateTimePickerEndDate");
            this.dateTimePickerEndDate.BackgroundImage = null;
            this.dateTimePickerEndDate.CalendarFont = null;
            this.dateTimePickerEndDate.CustomFormat = null;
            this.dateTimePickerEndDate.Font = null;
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            this.dateTimePickerEndDate.Value = new System.DateTime(2007, 7, 17, 0, 0, 0, 0);
            // 
            // radioEndDate
            // 
            this.radioEndDate.AccessibleDescription = null;
            this.radioEndDate.AccessibleName = null;
            resources.ApplyResources(this.radioEndDate, "radioEndDate");
            this.radioEndDate.BackgroundImage = null;
            this.radioEndDate.Font = null;
            this.radioEndDate.Name = "radioEndDate";
            this.radioEndDate.UseVisualStyleBackColor = true;
            this.radioEndDate.CheckedChanged += new System.EventHandler(this.radioEndDate_CheckedChanged);
            // 
            // radioNoEndDate
            // 
            this.radioNoEndDate.AccessibleDescription = null;
            this.radioNoEndDate.AccessibleName = null;
            resources.ApplyResources(this.radioNoEndDate, "radioNoEndDate");
            this.radioNoEndDate.BackgroundImage = null;
            this.radioNoEndDate.Checked = true;
            this.radioNoEndDate.Font = null;
            this.radioNoEndDate.Name = "radioNoEndDate";
            this.radioNoEndDate.TabStop = true;
            this.radioNoEndDate.UseVisualStyleBackColor = true;
            this.radioNoEndDate.CheckedChanged += new System.EventHandler(this.radioNoEndDate_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::priberel.Properties.Resources.delete2;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnDeleteSeries
            // 
            this.btnDeleteSeries.AccessibleDescription = null;
            this.btnDeleteSeries.AccessibleName = null;
            resources.ApplyResources(this.btnDeleteSeries, "btnDeleteSeries");
            this.btnDeleteSeries.BackgroundImage = null;
            this.btnDeleteSeries.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDeleteSeries.Image = global::priberel.Properties.Resources.calendar_52_checkbox_unchecked;
            this.btnDeleteSeries.Name = "btnDeleteSeries";
            this.btnDeleteSeries.UseVisualStyleBackColor = true;
            this.btnDeleteSeries.Click += new System.EventHandler(this.btnDeleteSeries_Click);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Image = global::priberel.Properties.Resources.check;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // DSSeriesDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnDeleteSeries);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSSeriesDialog";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        
    }
}
