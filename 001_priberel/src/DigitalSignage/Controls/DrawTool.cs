using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.Helper;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Mouse tool of a CalendarView: a click selects an appointment or a half-hour slot, a drag
    /// over free slots selects a time span of one day, a drag of an unlocked appointment moves it
    /// in half-hour steps (also to other days), and a drag of its top or bottom edge changes its
    /// start or end. When the mouse is released after a move or resize, the view raises
    /// AppointmentMove; the handler resets the cursor.
    /// </summary>
    public class DrawTool
    {
        private enum Mode
        {
            None,
            Select,
            Move,
            ResizeStart,
            ResizeEnd
        }

        private const int edgeSize = 5;

        private CalendarView dayView;
        private Mode mode = Mode.None;
        private DateTime anchorSlot;
        private Appointment appointment;
        private DateTime originalStart;
        private DateTime originalEnd;
        private bool changed;

        public CalendarView DayView
        {
            get { return dayView; }
            set { dayView = value; }
        }

        public void MouseDown(MouseEventArgs e)
        {
            if (dayView == null)
                return;
            mode = Mode.None;
            changed = false;

            CalendarView.DrawnAppointment hit = dayView.AppointmentAt(e.Location);
            if (hit != null)
            {
                dayView.SelectAppointment(hit.Appointment);
                if (e.Button == MouseButtons.Left && !hit.Appointment.Locked)
                {
                    appointment = hit.Appointment;
                    originalStart = appointment.StartDate;
                    originalEnd = appointment.EndDate;
                    anchorSlot = dayView.SlotAt(e.Location);
                    if (e.Y - hit.Bounds.Top <= edgeSize)
                        mode = Mode.ResizeStart;
                    else if (hit.Bounds.Bottom - e.Y <= edgeSize)
                        mode = Mode.ResizeEnd;
                    else
                        mode = Mode.Move;
                }
                return;
            }

            DateTime slot;
            if (!dayView.TryGetSlotAt(e.Location, out slot))
                return;

            // A right click inside the selected span keeps it for the context menu.
            if (e.Button == MouseButtons.Right && dayView.SelectedAppointment == null && dayView.SelectionContains(slot))
                return;

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                anchorSlot = slot;
                dayView.SelectTimeSpan(slot, slot.AddMinutes(30));
                if (e.Button == MouseButtons.Left)
                    mode = Mode.Select;
            }
        }

        public void MouseMove(MouseEventArgs e)
        {
            if (dayView == null)
                return;

            switch (mode)
            {
                case Mode.None:
                    UpdateCursor(e.Location);
                    break;

                case Mode.Select:
                    {
                        // The span stays on the day where it began.
                        DateTime slot = dayView.SlotAt(e.Location);
                        slot = anchorSlot.Date.Add(slot.TimeOfDay);
                        DateTime start = slot < anchorSlot ? slot : anchorSlot;
                        DateTime end = (slot < anchorSlot ? anchorSlot : slot).AddMinutes(30);
                        if (start != dayView.SelectionStart || end != dayView.SelectionEnd)
                        {
                            dayView.SelectionStart = start;
                            dayView.SelectionEnd = end;
                        }
                    }
                    break;

                case Mode.Move:
                    {
                        TimeSpan delta = dayView.SlotAt(e.Location) - anchorSlot;
                        DateTime start = originalStart.Add(delta);
                        if (start != appointment.StartDate)
                        {
                            appointment.StartDate = start;
                            appointment.EndDate = originalEnd.Add(delta);
                            changed = true;
                            dayView.Invalidate();
                        }
                        dayView.Cursor = Cursors.SizeAll;
                    }
                    break;

                case Mode.ResizeStart:
                    {
                        DateTime start = dayView.SlotAt(e.Location);
                        if (start > appointment.EndDate.AddMinutes(-30))
                            start = appointment.EndDate.AddMinutes(-30);
                        if (start != appointment.StartDate)
                        {
                            appointment.StartDate = start;
                            changed = true;
                            dayView.Invalidate();
                        }
                        dayView.Cursor = Cursors.SizeNS;
                    }
                    break;

                case Mode.ResizeEnd:
                    {
                        DateTime end = dayView.SlotAt(e.Location).AddMinutes(30);
                        if (end < appointment.StartDate.AddMinutes(30))
                            end = appointment.StartDate.AddMinutes(30);
                        if (end != appointment.EndDate)
                        {
                            appointment.EndDate = end;
                            changed = true;
                            dayView.Invalidate();
                        }
                        dayView.Cursor = Cursors.SizeNS;
                    }
                    break;
            }
        }

        public void MouseUp(MouseEventArgs e)
        {
            if (dayView == null)
                return;

            Mode finished = mode;
            mode = Mode.None;
            Appointment moved = appointment;
            appointment = null;

            if (finished == Mode.Select &&
                (dayView.SelectionStart != anchorSlot || dayView.SelectionEnd != anchorSlot.AddMinutes(30)))
            {
                dayView.SelectTimeSpan(dayView.SelectionStart, dayView.SelectionEnd);
            }

            if ((finished == Mode.Move || finished == Mode.ResizeStart || finished == Mode.ResizeEnd) && changed)
            {
                changed = false;
                dayView.RaiseAppointmentMove(moved);
            }
            else
            {
                changed = false;
                dayView.Cursor = Cursors.Default;
            }
        }

        private void UpdateCursor(Point p)
        {
            CalendarView.DrawnAppointment hit = dayView.AppointmentAt(p);
            Cursor cursor = Cursors.Default;
            if (hit != null && !hit.Appointment.Locked &&
                (p.Y - hit.Bounds.Top <= edgeSize || hit.Bounds.Bottom - p.Y <= edgeSize))
            {
                cursor = Cursors.SizeNS;
            }
            if (dayView.Cursor != cursor)
                dayView.Cursor = cursor;
        }
    }
}
