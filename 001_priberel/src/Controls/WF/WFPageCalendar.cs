/*
 * Builds a weekly scheduling page for jukebox appointments: a week CalendarView, a MonthCalendar
 * that picks the week, and editors (a playlist and timeline combo, a loop checkbox, and begin and
 * end time pickers) that act on the selected appointment. Single appointments and series are
 * stored in Program.CurrentProject. UpdateCalendar flattens them, together with expanded series
 * occurrences and optional scheduled commands, into m_appointments, and the view queries that list
 * through ResolveAppointments. Editors write straight into the selected appointment (the series
 * parent for an occurrence) and redraw. Creating, editing, deleting and moving also save both
 * lists to Calendar.xml through SaveXML, and LoadXML reads them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SharedLibrary.Code.Properties;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using SharedLibrary.Components;
using SharedLibrary;
using SharedLibrary.Controls;
using priberel.Jukebox;
using priberel.DigitalSignage.Controls;
using priberel.Helper;

namespace priberel.Controls.WF
{
    public class WFPageCalendar : WFPage
    {


        CalendarView calendarView;
        MonthCalendar monthCalendar;
        ComboBox comboPlaylists;
        MyCheckbox chkLoop;
        DateTimePicker timeBegin, timeEnd;
        ContextMenuStrip ctxCalendar;
        ToolStripItem btnDelete;
        ToolStripItem btnRestart;
        ToolStripItem btnEdit;
        /// <summary>
        /// Flattened display list that UpdateCalendar rebuilds from scratch; series occurrences in
        /// it are copies that point back to their parent through ParentSeriesAppointment.
        /// </summary>
        List<Appointment> m_appointments = new List<Appointment>();
        /// <summary>
        /// One reader/writer is shared by SaveXML and LoadXML; after a successful read, LoadXML
        /// takes its Appointments and AppointmentSeries lists.
        /// </summary>
        AppCode.CalendarXMLReaderWriter readerWriter = new AppCode.CalendarXMLReaderWriter();

        public WFPageCalendar(PageProperties props)
            : base(props)
        {
            // Only designbed entries become controls here; all six bed types must be present,
            // because the handlers below use every field without null checks.
            foreach (ControlProperties ctrl in props.Controls)
            {
                if (ctrl is ControlPropertiesDesignbed)
                {
                    AddDesignBed((ControlPropertiesDesignbed)ctrl);
                }
            }

            btnDelete = new ToolStripMenuItem();
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnDelete.Text = RM.GetString("DELETE");
            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            btnDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnRestart = new ToolStripMenuItem();
            btnRestart.Click += new EventHandler(btnRestart_Click);
            btnRestart.Text = RM.GetString("RESTART");
            btnRestart.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            btnRestart.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnEdit = new ToolStripMenuItem();
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnEdit.Text = RM.GetString("PROPERTIES");
            btnEdit.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            btnEdit.TextImageRelation = TextImageRelation.ImageBeforeText;
            ctxCalendar = new ContextMenuStrip();
            ctxCalendar.Items.Add(btnDelete);
            ctxCalendar.Items.Add(btnRestart);
            ctxCalendar.Items.Add(new ToolStripSeparator());
            ctxCalendar.Items.Add(btnEdit);
            ctxCalendar.Opening += new CancelEventHandler(ctxCalendar_Opening);
            // calendarView is only assigned when a Calendar bed was found in the loop above.
            calendarView.ContextMenuStrip = ctxCalendar;

            calendarView.BringToFront();
            
        }


        /// <summary>
        /// Creates the control for one bed type, sizes and places it from the bed's real size and
        /// location, wires its handler and adds it to the page; an unknown bed type adds nothing.
        /// </summary>
        private void AddDesignBed(ControlPropertiesDesignbed props)
        {
            switch (props.BedType)
            {
                case BedType.Calendar:
                    calendarView = new CalendarView();
                    calendarView.Name = props.Name;
                    calendarView.Size = props.RealSize;
                    calendarView.Location = props.RealLocation;
                    calendarView.Font = props.Font;
                    calendarView.DaysToShow = 7;

                    // x is the number of days back to Monday; for example, on a Thursday x = 3, so
                    // StartDate moves back three days and the week view always begins on Monday.
                    int x = 0;
                    switch (DateTime.Now.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            x = 0;
                            break;
                        case DayOfWeek.Tuesday:
                            x = 1;
                            break;
                        case DayOfWeek.Wednesday:
                            x = 2;
                            break;
                        case DayOfWeek.Thursday:
                            x = 3;
                            break;
                        case DayOfWeek.Friday:
                            x = 4;
                            break;
                        case DayOfWeek.Saturday:
                            x = 5;
                            break;
                        case DayOfWeek.Sunday:
                            x = 6;
                            break;
                    }

                    calendarView.StartDate = DateTime.Now.AddDays(-x);

                    calendarView.SelectionChanged += new EventHandler(calendarView_SelectionChanged);
                    calendarView.KeyDown += new KeyEventHandler(calendarView_KeyDown);
                    calendarView.DoubleClick += new EventHandler(calendarView_DoubleClick);
                    calendarView.ResolveAppointments +=new priberel.DigitalSignage.ResolveAppointmentsEventHandler(calendarView_ResolveAppointments);
                    calendarView.AppointmentMove +=new EventHandler<priberel.Helper.AppointmentEventArgs>(calendarView_AppointmentMove);

                    this.Controls.Add(calendarView);
                    break;

                case BedType.Monthcalendar:
                    monthCalendar = new MonthCalendar();

                    monthCalendar.Name = props.Name;
                    monthCalendar.Size = props.RealSize;
                    monthCalendar.Location = props.RealLocation;
                    monthCalendar.Font = new Font(props.Font, FontStyle.Regular);


                    monthCalendar.DateChanged +=
                        new DateRangeEventHandler(monthCalendar_DateChanged);

                    this.Controls.Add(monthCalendar);
                    break;

                // The loop checkbox is offset by 8 px left and 6 px up from the bed and given a
                // fixed 50x25 size instead of the bed's size.
                case BedType.ReplaceControl:
                    chkLoop = new MyCheckbox();
                    chkLoop.Location = new Point(
                        props.RealLocation.X - 8,
                        props.RealLocation.Y - 6
                    );
                    chkLoop.Size = new Size(50, 25);
                    chkLoop.Label = "";

                    
                    chkLoop.Click += new EventHandler(chkLoop_Click);
                    chkLoop.Enabled = false;

                    this.Controls.Add(chkLoop);
                    break;

                case BedType.Wings_PlatinumPlaylist:
                    comboPlaylists = new ComboBox();
                    comboPlaylists.Name = props.Name;
                    comboPlaylists.Size = props.RealSize;
                    comboPlaylists.Location = props.RealLocation;
                    comboPlaylists.Font = props.Font;

                    comboPlaylists.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboPlaylists.SelectedIndexChanged += new EventHandler(comboPlaylists_SelectedIndexChanged);
                    // The editors start disabled; calendarView_SelectionChanged enables them once
                    // an appointment is selected.
                    comboPlaylists.Enabled = false;
                    this.Controls.Add(comboPlaylists);
                    break;

                case BedType.Wings_TimelineBegin:
                    timeBegin = new DateTimePicker();
                    timeBegin.Name = props.Name;
                    timeBegin.Size = props.RealSize;
                    timeBegin.Location = props.RealLocation;
                    timeBegin.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));

                    timeBegin.Format = DateTimePickerFormat.Custom;
                    timeBegin.CustomFormat = "HH:mm";
                    timeBegin.ShowUpDown = true;


                    timeBegin.ValueChanged += new EventHandler(timeBegin_ValueChanged);
                    timeBegin.Enabled = false;

                    this.Controls.Add(timeBegin);
                    break;

                case BedType.Wings_TimelineEnd:
                    timeEnd = new DateTimePicker();
                    timeEnd.Name = props.Name;
                    timeEnd.Size = props.RealSize;
                    timeEnd.Location = props.RealLocation;
                    timeEnd.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));


                    timeEnd.Format = DateTimePickerFormat.Custom;
                    timeEnd.CustomFormat = "HH:mm";
                    timeEnd.ShowUpDown = true;

                    timeEnd.ValueChanged += new EventHandler(timeEnd_ValueChanged);
                    timeEnd.Enabled = false;

                    this.Controls.Add(timeEnd);
                    break;
            }
        }

        /// <summary>
        /// For an occurrence of a series, the parent series is returned, so every edit made through
        /// this property changes the whole series and not one day.
        /// </summary>
        private Appointment selectedAppointment
        {
            get
            {
                if (calendarView.SelectedAppointment != null)
                {
                    if (calendarView.SelectedAppointment.ParentSeriesAppointment != null)
                    {
                        return calendarView.SelectedAppointment.ParentSeriesAppointment;
                    }
                    else
                    {
                        return calendarView.SelectedAppointment;
                    }
                }
                else
                    return null;
            }
        }

        private void calendarView_SelectionChanged(object sender, EventArgs e)
        {
            // The end picker is enabled only for looping appointments, while the other editors
            // only need a selection.
            chkLoop.Enabled = comboPlaylists.Enabled = timeBegin.Enabled = 
                (selectedAppointment != null);
            timeEnd.Enabled = (selectedAppointment != null &&
                selectedAppointment.Loop);

            if (selectedAppointment != null)
            {
                // Setting the picker values raises their ValueChanged handlers whenever a value
                // changes, and those handlers write the hour and minute back into the appointment
                // with seconds set to 0.
                comboPlaylists.Text = selectedAppointment.Title;
                chkLoop.Checked = selectedAppointment.Loop;
                timeBegin.Value = selectedAppointment.StartDate;
                timeEnd.Value = selectedAppointment.EndDate;

                // An appointment with this placeholder title shows an empty combo selection
                // instead of the placeholder text.
                if (selectedAppointment.Title.Equals("No Playlist selected"))
                {
                    comboPlaylists.SelectedIndex = -1;
                }
              
                    
            }
            else
            {
                comboPlaylists.SelectedIndex = -1;
            }
        }

        private void calendarView_AppointmentMove(object sender, AppointmentEventArgs e)
        {
            // For a dragged occurrence, only the time of day is copied onto the parent, which
            // keeps its own date; for example, a parent at 08:00 whose occurrence is dropped at
            // 10:30 now starts at 10:30 on its original day. UpdateCalendar then regenerates every
            // occurrence from that parent.
            if (e.Appointment.ParentSeriesAppointment != null)
            {
                e.Appointment.ParentSeriesAppointment.StartDate =
                    new DateTime(
                    e.Appointment.ParentSeriesAppointment.StartDate.Year,
                    e.Appointment.ParentSeriesAppointment.StartDate.Month,
                    e.Appointment.ParentSeriesAppointment.StartDate.Day,
                    e.Appointment.StartDate.Hour,
                    e.Appointment.StartDate.Minute,
                    e.Appointment.StartDate.Second);

                e.Appointment.ParentSeriesAppointment.EndDate =
                    new DateTime(
                    e.Appointment.ParentSeriesAppointment.EndDate.Year,
                    e.Appointment.ParentSeriesAppointment.EndDate.Month,
                    e.Appointment.ParentSeriesAppointment.EndDate.Day,
                    e.Appointment.EndDate.Hour,
                    e.Appointment.EndDate.Minute,
                    e.Appointment.EndDate.Second);

                UpdateCalendar();
            }
            SaveXML();
            calendarView.Cursor = Cursors.Default;
        }

        void calendarView_ResolveAppointments(
            object sender, priberel.DigitalSignage.ResolveAppointmentsEventArgs args)
        {
            List<Appointment> appointments = new List<Appointment>();
            foreach (Appointment a in m_appointments)
            {
                // Appointments are selected by start time only, with both range ends inclusive;
                // one that starts before args.StartDate is not returned even if it runs into the
                // range.
                if (a.StartDate >= args.StartDate && a.StartDate <= args.EndDate)
                {
                    appointments.Add(a);
                }
            }
            args.Appointments = appointments;
        }

        private void calendarView_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking an empty slot creates a single appointment spanning the current
            // selection; double-clicking an existing one opens its properties dialog.
            if (calendarView.SelectedAppointment == null)
            {
                Appointment newAp = new Appointment();
                newAp.StartDate = calendarView.SelectionStart;
                newAp.EndDate = calendarView.SelectionEnd;
                newAp.BorderColor = Color.CornflowerBlue;
                Program.CurrentProject.JukeboxAppointments.Add(newAp);
                UpdateAllControls();

                //Save Calendar Data
                SaveXML();
            }
            else
            {
                btnEdit_Click(null, null);
            }
        }

        void calendarView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteAppointment();
            }
        }

        private void timeEnd_ValueChanged(object sender, EventArgs e)
        {
            if (selectedAppointment != null)
            {
                // The date part is kept and only the picker's hour and minute are used, with
                // seconds reset to 0.
                selectedAppointment.EndDate = new DateTime(
                    selectedAppointment.EndDate.Year,
                    selectedAppointment.EndDate.Month,
                    selectedAppointment.EndDate.Day,
                    timeEnd.Value.Hour,
                    timeEnd.Value.Minute,
                    0
                );

                // An end of 23:59 is pushed to 23:59:59, so the appointment runs to the last
                // second of its day.
                if (selectedAppointment.EndDate.Hour == 23)
                {
                    if (selectedAppointment.EndDate.Minute == 59)
                    {
                        selectedAppointment.EndDate = new DateTime(
                            selectedAppointment.EndDate.Year,
                            selectedAppointment.EndDate.Month,
                            selectedAppointment.EndDate.Day,
                            selectedAppointment.EndDate.Hour,
                            selectedAppointment.EndDate.Minute,
                            59
                        );
                    }
                }

                // The end is clamped before redrawing, so an end earlier than the start becomes
                // equal to the start.
                CheckEndDateValid();
                calendarView.Invalidate();
                UpdateCalendar();
            }

        }

        private void timeBegin_ValueChanged(object sender, EventArgs e)
        {
            if (selectedAppointment != null)
            {
                // Only the time of day changes; the start keeps its date and its seconds are reset
                // to 0.
                selectedAppointment.StartDate = new DateTime(
                    selectedAppointment.StartDate.Year,
                    selectedAppointment.StartDate.Month,
                    selectedAppointment.StartDate.Day,
                    timeBegin.Value.Hour,
                    timeBegin.Value.Minute,
                    0
                );

                CheckEndDateValid();
                calendarView.Invalidate();
                UpdateCalendar();
            }
        }

        private void chkLoop_Click(object sender, EventArgs e)
        {
            // The handler flips Checked itself and then copies the new state into the appointment.
            chkLoop.Checked = !chkLoop.Checked;
            if (selectedAppointment != null)
            {
                selectedAppointment.Loop = chkLoop.Checked;

                calendarView.Invalidate();
                UpdateCalendar();
            }
        }

        private void monthCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {

            // Uses the same Monday offset as AddDesignBed, so choosing any day in the month
            // calendar shows the Monday-based week that contains it.
            int x = 0;
            switch (e.Start.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    x = 0;
                    break;
                case DayOfWeek.Tuesday:
                    x = 1;
                    break;
                case DayOfWeek.Wednesday:
                    x = 2;
                    break;
                case DayOfWeek.Thursday:
                    x = 3;
                    break;
                case DayOfWeek.Friday:
                    x = 4;
                    break;
                case DayOfWeek.Saturday:
                    x = 5;
                    break;
                case DayOfWeek.Sunday:
                    x = 6;
                    break;
            }

            calendarView.StartDate = e.Start.AddDays(-x);
        }

        private void ctxCalendar_Opening(object sender, CancelEventArgs e)
        {
            // Delete and Properties need a selection; Restart is enabled below only while the
            // current time lies in the selected appointment's range, start inclusive and end
            // exclusive.
            btnDelete.Enabled = (selectedAppointment != null);
            btnEdit.Enabled = (selectedAppointment != null);
            btnRestart.Enabled = false;

            if (calendarView.SelectedAppointment != null)
            {
                if (DateTime.Now.CompareTo(calendarView.SelectedAppointment.StartDate) >= 0)
                {
                    if (DateTime.Now.CompareTo(calendarView.SelectedAppointment.EndDate) < 0)
                    {
                        btnRestart.Enabled = true;
                    }
                }
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (selectedAppointment != null)
            {
                // After OK, the appointment is taken out of both project lists and re-added to the
                // one that matches its Series flag, so the dialog can turn a single appointment
                // into a series or back; the Remove calls ignore exceptions.
                using (priberel.Jukebox.JukeboxAppointmentProperties props =
                    new priberel.Jukebox.JukeboxAppointmentProperties(selectedAppointment))
                {
                    if (props.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            Program.CurrentProject.JukeboxAppointments.Remove(selectedAppointment);
                        }
                        catch { }
                        try
                        {
                            Program.CurrentProject.JukeboxAppointmentSeries.Remove(selectedAppointment);
                        }
                        catch { }

                        if (selectedAppointment.Series)
                        {
                            Program.CurrentProject.JukeboxAppointmentSeries.Add(selectedAppointment);
                        }
                        else
                        {
                            Program.CurrentProject.JukeboxAppointments.Add(selectedAppointment);
                        }
                        comboPlaylists.Text = selectedAppointment.Title;
                        UpdateAllControls();
                        calendarView.Invalidate();
                    }
                }
            }
            //Save Calendar Data
            SaveXML();
        }

        /// <summary>
        /// Makes the selected appointment (or its parent series) the current start appointment and
        /// runs its start events straight away, without a time check.
        /// </summary>
        private void btnRestart_Click(object sender, EventArgs e)
        {
            if (selectedAppointment != null)
            {
                Program.CurrentProject.CurrentStartAppointment = selectedAppointment;
                selectedAppointment.ExecuteStartEvents();
                selectedAppointment.StartEventsExecuted = true;
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteAppointment();
        }

        /// <summary>
        /// The playlist combo is refilled before the calendar is rebuilt.
        /// </summary>
        void UpdateAllControls()
        {
            //Update Playlist Combo
            UpdatePlaylistsAndTimelines();

            //Update Calendar
            UpdateCalendar();
        }

        public void UpdatePlaylistsAndTimelines()
        {
            // The current text is saved before the items are cleared; it is put back only when a
            // parent timeline source exists.
            string selectedText = comboPlaylists.Text;
            comboPlaylists.Items.Clear();
            foreach (WingsPlatinumPlaylist wp in Program.CurrentProject.WingsPlaylists)
            {
                comboPlaylists.Items.Add(wp.Name);
            }


            //Add Timelines
            try
            {
                if (Program.CurrentProject.ParentWP != null)
                {
                    foreach (WingsPlatinumTimeline tl in
                        Program.CurrentProject.ParentWP.Timelines)
                    {
                        comboPlaylists.Items.Add(tl.Name);
                    }
                    comboPlaylists.Text = selectedText;
                }
            }
            catch
            {

            }

            // Re-runs the selection sync, so the editors again match the selected appointment
            // after the items change.
            calendarView_SelectionChanged(null, null);
        }

        /// <summary>
        /// Rebuilds everything the views show. The bolded dates and m_appointments are cleared
        /// first, then filled with series occurrences, then scheduled operations when the project
        /// option is on, and finally single appointments. Each entry's start day is then bolded in
        /// the month calendar.
        /// </summary>
        private void UpdateCalendar()
        {
            //Clear Stuff
            monthCalendar.RemoveAllBoldedDates();
            m_appointments.Clear();

            foreach (Appointment ap in Program.CurrentProject.JukeboxAppointments)
            {
                ap.Title = ap.Title; //Html check
                ap.Loop = ap.Loop; //Execute Events
            }

            foreach (Appointment ap in Program.CurrentProject.JukeboxAppointmentSeries)
            {
                ap.Title = ap.Title; //Html check
                ap.Loop = ap.Loop; //Execute Events
            }

            //Add Series
            AddSeriesAppointmentsToList();

            //Add Scheduled Commands
            if (Program.CurrentProject.Properties.ShowScheduledOperationsInCalendar)
            {
                AddScheduledOperationsToList();
            }

            //Add Appointments
            AddAppointmentsToList();

            //Update Calendar
            foreach (Appointment A in m_appointments)
            {
                monthCalendar.AddBoldedDate(A.StartDate);
            }

            monthCalendar.UpdateBoldedDates();
            calendarView.Invalidate();
        }

        /// <summary>
        /// Expands each series over 356 days counted from its StartDate (offsets 0 to 355). A day
        /// is added when the number of its weekday (Sunday 0 to Saturday 6) appears in the series'
        /// Weekdays string and the day is not excluded; for example, Weekdays "135" yields Mondays,
        /// Wednesdays and Fridays.
        /// </summary>
        private void AddSeriesAppointmentsToList()
        {
            foreach (Appointment A in Program.CurrentProject.JukeboxAppointmentSeries)
            {
                for (int i = 0; i < 356; i++)
                {
                    if (A.Weekdays.IndexOf(
                        A.StartDate.AddDays(i).DayOfWeek.GetHashCode().ToString()) > -1
                    )
                    {
                        if (!A.IsExcluded(A.StartDate.AddDays(i)))
                        {
                            if (A.ExpirationDateUsed)
                            {
                                // The day's midnight is compared with ExpirationDate, and
                                // expansion of this series stops at the first matching day on or
                                // after it; when ExpirationDate has no time part, the expiration
                                // day itself is dropped.
                                if ((new DateTime(
                                    A.StartDate.AddDays(i).Year,
                                    A.StartDate.AddDays(i).Month,
                                    A.StartDate.AddDays(i).Day
                                    )).CompareTo(A.ExpirationDate) >= 0)
                                {
                                    break;
                                }
                            }

                            //Add Appointments
                            Appointment AP = new Appointment();

                            // Each occurrence keeps the series' times of day, shifted by i days,
                            // and links back to its parent, so edits and deletes can reach the
                            // series.
                            AP.StartDate = A.StartDate.AddDays(i);
                            AP.EndDate = A.EndDate.AddDays(i);
                            AP.Title = A.Title;
                            AP.Loop = A.Loop;
                            AP.ParentSeriesAppointment = A;

                            m_appointments.Add(AP);

                        }
                    }
                }
            }
        }

        private void AddAppointmentsToList()
        {
            m_appointments.AddRange(Program.CurrentProject.JukeboxAppointments);
        }

        /// <summary>
        /// Turns each scheduled command into locked, 30-minute, white blocks with a red border at
        /// its hour and minute, on matching weekdays from 356 days before today up to 355 days
        /// after it.
        /// </summary>
        private void AddScheduledOperationsToList()
        {
            DateTime dtStart = DateTime.Now;
            for (int i = 0; i < Program.CurrentProject.Properties.ScheduledCommands.Count; i++)
            {
                // Only the time of day is replaced for each command; the date stays today, so
                // every command is laid out around the same day.
                dtStart = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day,
                    Program.CurrentProject.Properties.ScheduledCommands[i].Hours,
                    Program.CurrentProject.Properties.ScheduledCommands[i].Minutes,
                    0
                );

                for (int f = -356; f < 356; f++)
                {
                    if (Program.CurrentProject.Properties.ScheduledCommands[i].
                        Weekdays.IndexOf(
                        dtStart.AddDays(f).DayOfWeek.GetHashCode().ToString()) > -1
                    )
                    {
                        //Add Appointments
                        Appointment A = new Appointment();

                        A.StartDate = dtStart.AddDays(f);
                        A.EndDate = dtStart.AddMinutes(30).AddDays(f);
                        A.Title = Program.CurrentProject.Properties.ScheduledCommands[i].Name;
                        A.Color = Color.White;
                        A.Locked = true;
                        A.BorderColor = Color.Red;

                        m_appointments.Add(A);
                    }
                }
            }
        }

        /// <summary>
        /// Enforces that an appointment never ends before it starts, by setting the end equal to
        /// the start and rebuilding the calendar.
        /// </summary>
        private void CheckEndDateValid()
        {
            if (selectedAppointment != null)
            {
                if (selectedAppointment.EndDate.Ticks < selectedAppointment.StartDate.Ticks)
                {
                    selectedAppointment.EndDate = selectedAppointment.StartDate;
                    UpdateCalendar();
                }
            }
        }

        private void comboPlaylists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1, which the code sets when clearing the selection, is ignored, so clearing
            // the combo never blanks an appointment's title.
            if (comboPlaylists.SelectedIndex > -1)
            {
                if (selectedAppointment != null)
                {
                    if (selectedAppointment.Title != comboPlaylists.Text)
                    {
                        selectedAppointment.Title= comboPlaylists.Text;
                    }
                    selectedAppointment.Loop = selectedAppointment.Loop;

                    calendarView.Invalidate();
                    UpdateCalendar();
                }
            }
        }

        internal void DeleteAppointment()
        {
            // For an occurrence, the user chooses Yes to delete the whole series, No to exclude
            // only this day, or Cancel to keep both; a single appointment is removed without
            // asking.
            if (calendarView.SelectedAppointment != null)
            {
                if (calendarView.SelectedAppointment.ParentSeriesAppointment != null)
                {
                    DialogResult result = MessageBox.Show(RM.GetString("DELETE_ALL_OR_SINGLE"),
                        RM.GetString("DELETE_ALL_OR_SINGLE_TITLE"),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        Program.CurrentProject.JukeboxAppointmentSeries.Remove(
                            calendarView.SelectedAppointment.ParentSeriesAppointment);
                    }
                    else if (result == DialogResult.No)
                    {
                        // The date is padded with spaces on both sides, in the format that the
                        // Appointment.IsExcluded search relies on.
                        calendarView.SelectedAppointment.ParentSeriesAppointment.ExcludedDays +=
                            " " + calendarView.SelectedAppointment.StartDate.ToShortDateString() + " ";
                    }
                }
                else
                {
                    Program.CurrentProject.JukeboxAppointments.Remove(calendarView.SelectedAppointment);
                }


                // The refresh and the save also run after Cancel, even though no data changed.
                UpdateAllControls();

                //Save Calendar Data
                SaveXML();
            }
        }

        internal void RestartCurrentAppointment()
        {
            // The stop trigger is fired first, and then every appointment running now is started
            // again.
            Program.CurrentProject.ExecuteWingsStopTriggerIfSet();
            // When the display list is empty, it is filled with single and series appointments
            // only, without scheduled operations, and calendar execution is switched on.
            if (m_appointments.Count == 0)
            {
                m_appointments.Clear();
                AddAppointmentsToList();
                AddSeriesAppointmentsToList();
                Program.CurrentProject.CalendarExecutionEnabled = true;
            }

            foreach (Appointment app in m_appointments)
            {
                // Matches appointments whose range contains now, start inclusive and end
                // exclusive. Each match runs its start events in list order, so with overlaps the
                // last match stays CurrentStartAppointment.
                if (DateTime.Now.CompareTo(app.StartDate) >= 0)
                {
                    if (DateTime.Now.CompareTo(app.EndDate) < 0)
                    {
                        Appointment A = app;
                        if (app.ParentSeriesAppointment != null)
                        {
                            A = app.ParentSeriesAppointment;
                        }
                        A.Title = A.Title;
                        A.Loop = A.Loop;
                        Program.CurrentProject.CurrentStartAppointment = A;
                        A.ExecuteStartEvents();
                        A.StartEventsExecuted = true;
                    }
                }
            }
        }

        public void SaveXML()
        {
            // The file path is CommonAppDataPath\Runtime Storage\<project name>\Calendar.xml, the
            // same one LoadXML reads.
            this.readerWriter.WriteXML(
                Program.CurrentProject.JukeboxAppointments,
                Program.CurrentProject.JukeboxAppointmentSeries,
                Program.CommonAppDataPath+ "\\Runtime Storage\\" + Program.CurrentProject.Name +
                    "\\Calendar.xml");
        }

        public void LoadXML()
        {
            // The project lists are replaced only when the read succeeds; otherwise the current
            // lists stay, and the controls are refreshed either way.
            if (readerWriter.ReadXML(Program.CommonAppDataPath +
                "\\Runtime Storage\\" + Program.CurrentProject.Name + "\\Calendar.xml"))
            {
                Program.CurrentProject.JukeboxAppointments = readerWriter.Appointments;
                Program.CurrentProject.JukeboxAppointmentSeries = readerWriter.AppointmentSeries;
            }
            UpdateAllControls();
        }
    }
}
