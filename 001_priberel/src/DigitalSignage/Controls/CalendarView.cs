using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using priberel.Helper;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Day view of appointments: one column per day from StartDate on (DaysToShow days), each
    /// day divided into half-hour slots and scrolled vertically. The appointments are asked for
    /// through ResolveAppointments on every paint. Mouse work (selecting a time span, moving and
    /// resizing appointments) is done by the ActiveTool.
    /// </summary>
    public class CalendarView : Control
    {
        public enum AppHeightDrawMode
        {
            /// <summary>
            /// Appointments are drawn from their exact start to their exact end.
            /// </summary>
            TrueHeightAll,
            /// <summary>
            /// Appointments are drawn over the whole half-hour slots they touch.
            /// </summary>
            FullHalfHourBlocksAll
        }

        /// <summary>
        /// An appointment as drawn in one day column.
        /// </summary>
        internal class DrawnAppointment
        {
            public Appointment Appointment;
            public Rectangle Bounds;
        }

        private const int slotsPerDay = 48;

        private DateTime startDate = DateTime.Today;
        private int daysToShow = 1;
        private int startHour = 8;
        private int workingHourStart = 8;
        private int workingHourEnd = 18;
        private int workingMinuteEnd = 0;
        private bool amPmDisplay = false;
        private bool allowInplaceEditing = false;
        private bool minHalfHourApp = false;
        private AppHeightDrawMode appHeightMode = AppHeightDrawMode.TrueHeightAll;
        private DateTime selectionStart;
        private DateTime selectionEnd;
        private Appointment selectedAppointment;
        private DrawTool activeTool;

        private VScrollBar vScrollBar;
        private TextBox editBox;
        private List<DrawnAppointment> drawnAppointments = new List<DrawnAppointment>();

        private Color workingHourColor = Color.FromArgb(255, 255, 213);
        private Color freeHourColor = Color.FromArgb(255, 244, 188);
        private Color hourLineColor = Color.FromArgb(234, 208, 152);
        private Color halfHourLineColor = Color.FromArgb(243, 228, 177);
        private Color selectionColor = Color.FromArgb(120, SystemColors.Highlight);

        public event EventHandler SelectionChanged;
        public event ResolveAppointmentsEventHandler ResolveAppointments;
        public event EventHandler<AppointmentEventArgs> AppointmentMove;

        public CalendarView()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.BackColor = Color.White;

            vScrollBar = new VScrollBar();
            vScrollBar.Dock = DockStyle.Right;
            vScrollBar.SmallChange = 1;
            vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);
            this.Controls.Add(vScrollBar);

            DrawTool tool = new DrawTool();
            tool.DayView = this;
            activeTool = tool;

            AdjustScrollbar();
        }

        #region Properties

        /// <summary>
        /// The first day shown, kept as its date: a time of day set with it is dropped, so what is
        /// read back for the shown days starts at that day's 00:00.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value.Date;
                Invalidate();
            }
        }

        public int DaysToShow
        {
            get { return daysToShow; }
            set
            {
                daysToShow = Math.Max(1, value);
                Invalidate();
            }
        }

        /// <summary>
        /// The hour shown at the top of the view; setting it scrolls there.
        /// </summary>
        public int StartHour
        {
            get { return startHour; }
            set
            {
                startHour = Math.Max(0, Math.Min(23, value));
                ScrollToHour(startHour);
            }
        }

        public int WorkingHourStart
        {
            get { return workingHourStart; }
            set { workingHourStart = Math.Max(0, Math.Min(23, value)); Invalidate(); }
        }

        public int WorkingHourEnd
        {
            get { return workingHourEnd; }
            set { workingHourEnd = Math.Max(0, Math.Min(24, value)); Invalidate(); }
        }

        public int WorkingMinuteEnd
        {
            get { return workingMinuteEnd; }
            set { workingMinuteEnd = Math.Max(0, Math.Min(59, value)); Invalidate(); }
        }

        /// <summary>
        /// Hour labels as "7 am" instead of "07:00".
        /// </summary>
        public bool AmPmDisplay
        {
            get { return amPmDisplay; }
            set { amPmDisplay = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the title of the selected appointment can be edited in place (F2).
        /// </summary>
        public bool AllowInplaceEditing
        {
            get { return allowInplaceEditing; }
            set { allowInplaceEditing = value; }
        }

        /// <summary>
        /// Shorter appointments are drawn at least one half-hour slot high.
        /// </summary>
        public bool MinHalfHourApp
        {
            get { return minHalfHourApp; }
            set { minHalfHourApp = value; Invalidate(); }
        }

        public AppHeightDrawMode AppHeightMode
        {
            get { return appHeightMode; }
            set { appHeightMode = value; Invalidate(); }
        }

        /// <summary>
        /// Start of the selected time span; DateTime.MinValue when none is selected.
        /// </summary>
        public DateTime SelectionStart
        {
            get { return selectionStart; }
            set { selectionStart = value; Invalidate(); }
        }

        public DateTime SelectionEnd
        {
            get { return selectionEnd; }
            set { selectionEnd = value; Invalidate(); }
        }

        public Appointment SelectedAppointment
        {
            get { return selectedAppointment; }
        }

        /// <summary>
        /// The tool that handles the mouse; the view starts with a DrawTool of its own.
        /// </summary>
        public DrawTool ActiveTool
        {
            get { return activeTool; }
            set
            {
                activeTool = value;
                if (activeTool != null)
                    activeTool.DayView = this;
            }
        }

        #endregion

        #region Geometry

        internal int HalfHourHeight
        {
            get { return this.Font.Height + 6; }
        }

        internal int HeaderHeight
        {
            get { return this.Font.Height * 2 + 8; }
        }

        internal int HourLabelWidth
        {
            get
            {
                string sample = amPmDisplay ? "12 pm" : "00:00";
                return TextRenderer.MeasureText(sample, this.Font).Width + 12;
            }
        }

        private int DayWidth
        {
            get
            {
                int width = this.ClientSize.Width - HourLabelWidth - vScrollBar.Width;
                return Math.Max(1, width / daysToShow);
            }
        }

        private int ScrollOffset
        {
            get { return vScrollBar.Value; }
        }

        private int YOfTime(TimeSpan timeOfDay)
        {
            return HeaderHeight - ScrollOffset + (int)Math.Round(timeOfDay.TotalMinutes / 30.0 * HalfHourHeight);
        }

        private Rectangle DayRectangle(int dayIndex)
        {
            return new Rectangle(HourLabelWidth + dayIndex * DayWidth, HeaderHeight, DayWidth,
                Math.Max(0, this.ClientSize.Height - HeaderHeight));
        }

        /// <summary>
        /// The start of the half-hour slot under the point, clamped into the shown days; false
        /// when the point lies on the header or the hour labels.
        /// </summary>
        internal bool TryGetSlotAt(Point p, out DateTime slot)
        {
            slot = DateTime.MinValue;
            if (p.Y < HeaderHeight || p.X < HourLabelWidth)
                return false;
            slot = SlotAt(p);
            return true;
        }

        internal DateTime SlotAt(Point p)
        {
            int dayIndex = (p.X - HourLabelWidth) / DayWidth;
            dayIndex = Math.Max(0, Math.Min(daysToShow - 1, dayIndex));
            int slotIndex = (p.Y - HeaderHeight + ScrollOffset) / HalfHourHeight;
            slotIndex = Math.Max(0, Math.Min(slotsPerDay - 1, slotIndex));
            return startDate.AddDays(dayIndex).AddMinutes(slotIndex * 30);
        }

        internal DrawnAppointment AppointmentAt(Point p)
        {
            // Drawn last is on top, so the search runs backwards.
            for (int i = drawnAppointments.Count - 1; i >= 0; i--)
            {
                if (drawnAppointments[i].Bounds.Contains(p))
                    return drawnAppointments[i];
            }
            return null;
        }

        #endregion

        #region Selection and events

        /// <summary>
        /// Selects an appointment (null for none); raises SelectionChanged when it changes.
        /// </summary>
        internal void SelectAppointment(Appointment appointment)
        {
            if (!object.ReferenceEquals(selectedAppointment, appointment))
            {
                EndEdit(false);
                selectedAppointment = appointment;
                Invalidate();
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selects a time span and drops the selected appointment; raises SelectionChanged.
        /// </summary>
        internal void SelectTimeSpan(DateTime start, DateTime end)
        {
            EndEdit(false);
            selectedAppointment = null;
            selectionStart = start;
            selectionEnd = end;
            Invalidate();
            OnSelectionChanged(EventArgs.Empty);
        }

        internal bool SelectionContains(DateTime time)
        {
            return selectionStart > DateTime.MinValue && time >= selectionStart && time < selectionEnd;
        }

        internal void RaiseAppointmentMove(Appointment appointment)
        {
            OnAppointmentMove(new AppointmentEventArgs(appointment));
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnAppointmentMove(AppointmentEventArgs e)
        {
            EventHandler<AppointmentEventArgs> handler = AppointmentMove;
            if (handler != null)
                handler(this, e);
        }

        protected virtual List<Appointment> OnResolveAppointments(DateTime start, DateTime end)
        {
            ResolveAppointmentsEventArgs args = new ResolveAppointmentsEventArgs(start, end);
            ResolveAppointmentsEventHandler handler = ResolveAppointments;
            if (handler != null)
                handler(this, args);
            return args.Appointments ?? new List<Appointment>();
        }

        #endregion

        #region Scrolling

        private void AdjustScrollbar()
        {
            int visible = Math.Max(1, this.ClientSize.Height - HeaderHeight);
            int total = slotsPerDay * HalfHourHeight;
            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = Math.Max(0, total - 1);
            vScrollBar.LargeChange = Math.Max(1, Math.Min(visible, total));
            vScrollBar.SmallChange = HalfHourHeight;
            vScrollBar.Enabled = total > visible;
            SetScrollValue(vScrollBar.Value);
        }

        private void SetScrollValue(int value)
        {
            int max = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange + 1);
            vScrollBar.Value = Math.Max(0, Math.Min(max, value));
        }

        private void ScrollToHour(int hour)
        {
            SetScrollValue(hour * 2 * HalfHourHeight);
            Invalidate();
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            EndEdit(true);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            AdjustScrollbar();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AdjustScrollbar();
            ScrollToHour(startHour);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetScrollValue(vScrollBar.Value - Math.Sign(e.Delta) * 2 * HalfHourHeight);
            Invalidate();
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!this.Focused)
                this.Focus();
            EndEdit(true);
            if (activeTool != null)
                activeTool.MouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (activeTool != null)
                activeTool.MouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (activeTool != null)
                activeTool.MouseUp(e);
            base.OnMouseUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    SetScrollValue(vScrollBar.Value - HalfHourHeight);
                    Invalidate();
                    break;
                case Keys.Down:
                    SetScrollValue(vScrollBar.Value + HalfHourHeight);
                    Invalidate();
                    break;
                case Keys.PageUp:
                    SetScrollValue(vScrollBar.Value - vScrollBar.LargeChange);
                    Invalidate();
                    break;
                case Keys.PageDown:
                    SetScrollValue(vScrollBar.Value + vScrollBar.LargeChange);
                    Invalidate();
                    break;
                case Keys.F2:
                    BeginEdit();
                    break;
            }
        }

        #endregion

        #region In-place editing

        private void BeginEdit()
        {
            if (!allowInplaceEditing || selectedAppointment == null || selectedAppointment.Locked)
                return;
            DrawnAppointment drawn = null;
            foreach (DrawnAppointment d in drawnAppointments)
            {
                if (object.ReferenceEquals(d.Appointment, selectedAppointment))
                {
                    drawn = d;
                    break;
                }
            }
            if (drawn == null)
                return;

            editBox = new TextBox();
            editBox.Multiline = true;
            editBox.Font = this.Font;
            editBox.Bounds = new Rectangle(drawn.Bounds.X + 6, drawn.Bounds.Y + 1,
                Math.Max(20, drawn.Bounds.Width - 7), Math.Max(this.Font.Height + 6, drawn.Bounds.Height - 2));
            editBox.Text = selectedAppointment.Title;
            editBox.KeyDown += new KeyEventHandler(editBox_KeyDown);
            editBox.LostFocus += new EventHandler(editBox_LostFocus);
            this.Controls.Add(editBox);
            editBox.Focus();
            editBox.SelectAll();
        }

        private void editBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                EndEdit(true);
                this.Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndEdit(false);
                this.Focus();
            }
        }

        private void editBox_LostFocus(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        private void EndEdit(bool commit)
        {
            if (editBox == null)
                return;
            TextBox box = editBox;
            editBox = null;
            if (commit && selectedAppointment != null)
                selectedAppointment.Title = box.Text;
            box.KeyDown -= new KeyEventHandler(editBox_KeyDown);
            box.LostFocus -= new EventHandler(editBox_LostFocus);
            this.Controls.Remove(box);
            box.Dispose();
            Invalidate();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            DateTime firstDay = startDate;
            DateTime afterLastDay = firstDay.AddDays(daysToShow);
            List<Appointment> appointments = OnResolveAppointments(firstDay, afterLastDay.AddTicks(-1));

            bool selectionLost = UpdateSelectedAppointment(appointments);

            g.SetClip(new Rectangle(0, HeaderHeight, this.ClientSize.Width, Math.Max(0, this.ClientSize.Height - HeaderHeight)));
            DrawHourLabels(g);
            drawnAppointments.Clear();
            for (int day = 0; day < daysToShow; day++)
            {
                DrawDay(g, day, firstDay.AddDays(day), appointments);
            }
            g.ResetClip();
            DrawHeader(g, firstDay);

            if (selectionLost)
                OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the selected appointment pointing into the resolved list: a reloaded signage
        /// appointment (same ID and start) replaces the old object, one that is gone is
        /// deselected. Returns true when the selection was dropped.
        /// </summary>
        private bool UpdateSelectedAppointment(List<Appointment> appointments)
        {
            if (selectedAppointment == null || appointments.Contains(selectedAppointment))
                return false;

            DSAppointment selected = selectedAppointment as DSAppointment;
            if (selected != null)
            {
                foreach (Appointment a in appointments)
                {
                    DSAppointment candidate = a as DSAppointment;
                    if (candidate != null && candidate.ID == selected.ID && candidate.StartDate == selected.StartDate)
                    {
                        selectedAppointment = candidate;
                        return false;
                    }
                }
            }
            EndEdit(false);
            selectedAppointment = null;
            return true;
        }

        private void DrawHeader(Graphics g, DateTime firstDay)
        {
            Rectangle header = new Rectangle(0, 0, this.ClientSize.Width, HeaderHeight);
            using (Brush b = new SolidBrush(SystemColors.Control))
                g.FillRectangle(b, header);

            for (int day = 0; day < daysToShow; day++)
            {
                DateTime date = firstDay.AddDays(day);
                Rectangle r = new Rectangle(HourLabelWidth + day * DayWidth, 0, DayWidth, HeaderHeight);
                if (date == DateTime.Today)
                {
                    using (Brush b = new SolidBrush(Color.FromArgb(255, 226, 150)))
                        g.FillRectangle(b, r);
                }
                string text = date.ToString("dddd", CultureInfo.CurrentCulture) + "\n" +
                    date.ToString("d", CultureInfo.CurrentCulture);
                TextRenderer.DrawText(g, text, this.Font, r, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                g.DrawLine(SystemPens.ControlDark, r.Right - 1, 0, r.Right - 1, HeaderHeight);
            }
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, this.ClientSize.Width, HeaderHeight - 1);
        }

        private void DrawHourLabels(Graphics g)
        {
            Rectangle column = new Rectangle(0, HeaderHeight, HourLabelWidth, Math.Max(0, this.ClientSize.Height - HeaderHeight));
            using (Brush b = new SolidBrush(SystemColors.Control))
                g.FillRectangle(b, column);

            for (int hour = 0; hour < 24; hour++)
            {
                int y = YOfTime(TimeSpan.FromHours(hour));
                string text;
                if (amPmDisplay)
                {
                    int h12 = hour % 12 == 0 ? 12 : hour % 12;
                    text = h12 + (hour < 12 ? " am" : " pm");
                }
                else
                {
                    text = hour.ToString("00") + ":00";
                }
                Rectangle r = new Rectangle(0, y, HourLabelWidth - 4, HalfHourHeight * 2);
                TextRenderer.DrawText(g, text, this.Font, r, SystemColors.ControlText,
                    TextFormatFlags.Right | TextFormatFlags.Top);
                g.DrawLine(SystemPens.ControlDark, 4, y, HourLabelWidth - 1, y);
            }
            g.DrawLine(SystemPens.ControlDark, HourLabelWidth - 1, HeaderHeight, HourLabelWidth - 1, this.ClientSize.Height);
        }

        private void DrawDay(Graphics g, int dayIndex, DateTime date, List<Appointment> appointments)
        {
            Rectangle dayRect = DayRectangle(dayIndex);
            TimeSpan workStart = TimeSpan.FromHours(workingHourStart);
            TimeSpan workEnd = TimeSpan.FromHours(workingHourEnd).Add(TimeSpan.FromMinutes(workingMinuteEnd));

            // Background: working hours light, the rest darker.
            for (int slot = 0; slot < slotsPerDay; slot++)
            {
                TimeSpan t = TimeSpan.FromMinutes(slot * 30);
                int y = YOfTime(t);
                Rectangle slotRect = new Rectangle(dayRect.X, y, dayRect.Width, HalfHourHeight);
                if (slotRect.Bottom < dayRect.Top || slotRect.Top > dayRect.Bottom)
                    continue;
                bool working = t >= workStart && t < workEnd &&
                    date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
                using (Brush b = new SolidBrush(working ? workingHourColor : freeHourColor))
                    g.FillRectangle(b, slotRect);

                DateTime slotTime = date.Add(t);
                if (SelectionContains(slotTime))
                {
                    using (Brush b = new SolidBrush(selectionColor))
                        g.FillRectangle(b, slotRect);
                }

                using (Pen p = new Pen(slot % 2 == 0 ? hourLineColor : halfHourLineColor))
                    g.DrawLine(p, slotRect.Left, y, slotRect.Right, y);
            }
            g.DrawLine(SystemPens.ControlDark, dayRect.Right - 1, dayRect.Top, dayRect.Right - 1, dayRect.Bottom);

            // The parts of the appointments that fall on this day, laid out in lanes so that
            // overlapping ones stand side by side.
            DateTime dayStart = date;
            DateTime dayEnd = date.AddDays(1);
            List<Appointment> dayApps = new List<Appointment>();
            foreach (Appointment a in appointments)
            {
                if (a != null && a.StartDate < dayEnd && a.EndDate > dayStart)
                    dayApps.Add(a);
                else if (a != null && a.StartDate == a.EndDate && a.StartDate >= dayStart && a.StartDate < dayEnd)
                    dayApps.Add(a);
            }
            dayApps.Sort(delegate(Appointment x, Appointment y)
            {
                int c = x.StartDate.CompareTo(y.StartDate);
                return c != 0 ? c : y.EndDate.CompareTo(x.EndDate);
            });

            int[] lanes = new int[dayApps.Count];
            int[] laneCounts = new int[dayApps.Count];
            List<DateTime> laneEnds = new List<DateTime>();
            int clusterStart = 0;
            DateTime clusterEnd = DateTime.MinValue;
            for (int i = 0; i < dayApps.Count; i++)
            {
                DateTime s = VisibleStart(dayApps[i], dayStart);
                DateTime en = VisibleEnd(dayApps[i], dayStart, dayEnd);
                if (i > 0 && s >= clusterEnd)
                {
                    SetLaneCounts(laneCounts, clusterStart, i, laneEnds.Count);
                    laneEnds.Clear();
                    clusterStart = i;
                }
                int lane = laneEnds.FindIndex(delegate(DateTime end) { return end <= s; });
                if (lane < 0)
                {
                    lane = laneEnds.Count;
                    laneEnds.Add(en);
                }
                else
                {
                    laneEnds[lane] = en;
                }
                lanes[i] = lane;
                if (en > clusterEnd)
                    clusterEnd = en;
            }
            SetLaneCounts(laneCounts, clusterStart, dayApps.Count, laneEnds.Count);

            for (int i = 0; i < dayApps.Count; i++)
            {
                Appointment a = dayApps[i];
                DateTime s = VisibleStart(a, dayStart);
                DateTime en = VisibleEnd(a, dayStart, dayEnd);
                int top, bottom;
                if (appHeightMode == AppHeightDrawMode.FullHalfHourBlocksAll)
                {
                    int startSlot = (int)Math.Floor((s - dayStart).TotalMinutes / 30.0);
                    int endSlot = (int)Math.Ceiling((en - dayStart).TotalMinutes / 30.0);
                    top = YOfTime(TimeSpan.FromMinutes(startSlot * 30));
                    bottom = YOfTime(TimeSpan.FromMinutes(endSlot * 30));
                }
                else
                {
                    top = YOfTime(s - dayStart);
                    bottom = YOfTime(en - dayStart);
                }
                if (minHalfHourApp && bottom - top < HalfHourHeight)
                    bottom = top + HalfHourHeight;
                if (bottom - top < 4)
                    bottom = top + 4;

                int laneWidth = Math.Max(1, (dayRect.Width - 6) / Math.Max(1, laneCounts[i]));
                Rectangle r = new Rectangle(dayRect.X + 1 + lanes[i] * laneWidth, top, laneWidth - 1, bottom - top);
                DrawAppointment(g, a, r);

                DrawnAppointment drawn = new DrawnAppointment();
                drawn.Appointment = a;
                drawn.Bounds = r;
                drawnAppointments.Add(drawn);
            }
        }

        private static void SetLaneCounts(int[] laneCounts, int from, int to, int count)
        {
            for (int j = from; j < to; j++)
                laneCounts[j] = count;
        }

        private static DateTime VisibleStart(Appointment a, DateTime dayStart)
        {
            return a.StartDate < dayStart ? dayStart : a.StartDate;
        }

        private static DateTime VisibleEnd(Appointment a, DateTime dayStart, DateTime dayEnd)
        {
            DateTime end = a.EndDate > dayEnd ? dayEnd : a.EndDate;
            DateTime start = VisibleStart(a, dayStart);
            return end < start ? start : end;
        }

        private void DrawAppointment(Graphics g, Appointment a, Rectangle r)
        {
            bool selected = object.ReferenceEquals(a, selectedAppointment);
            using (Brush b = new SolidBrush(a.Color))
                g.FillRectangle(b, r);

            // A stripe on the left in the border color, then the frame.
            Rectangle stripe = new Rectangle(r.X, r.Y, Math.Min(5, r.Width), r.Height);
            using (Brush b = new SolidBrush(a.BorderColor))
                g.FillRectangle(b, stripe);
            using (Pen p = new Pen(selected ? SystemColors.Highlight : a.BorderColor, selected ? 3 : 1))
                g.DrawRectangle(p, r.X, r.Y, Math.Max(0, r.Width - 1), Math.Max(0, r.Height - 1));

            string text = a.StartDate.ToString("t", CultureInfo.CurrentCulture) + " - " +
                a.EndDate.ToString("t", CultureInfo.CurrentCulture) + "\n" + a.Title;
            Rectangle textRect = new Rectangle(r.X + 7, r.Y + 2, Math.Max(0, r.Width - 9), Math.Max(0, r.Height - 3));
            TextRenderer.DrawText(g, text, this.Font, textRect, a.TextColor,
                TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                EndEdit(false);
            base.Dispose(disposing);
        }
    }
}
