// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a calendar item, kept in memory (not the vendor's code).
using System;

namespace Redemption
{
    /// <summary>
    /// Calendar item. It becomes a recurring series once its recurrence pattern has been asked
    /// for, as in Outlook.
    /// </summary>
    public class RDOAppointmentItem : RDOMail
    {
        private DateTime start = DateTime.Now;
        private DateTime end = DateTime.Now.AddMinutes(30);
        private bool allDayEvent;
        private rdoBusyStatus busyStatus = rdoBusyStatus.olBusy;
        private string location;
        private string organizer;
        private string requiredAttendees;
        private string optionalAttendees;
        private RDORecurrencePattern recurrencePattern;

        public DateTime Start
        {
            get { return start; }
            set { start = value; Touch(); }
        }

        public DateTime End
        {
            get { return end; }
            set { end = value; Touch(); }
        }

        public bool AllDayEvent
        {
            get { return allDayEvent; }
            set { allDayEvent = value; Touch(); }
        }

        public rdoBusyStatus BusyStatus
        {
            get { return busyStatus; }
            set { busyStatus = value; Touch(); }
        }

        public string Location
        {
            get { return location; }
            set { location = value; Touch(); }
        }

        public string Organizer
        {
            get { return organizer; }
            set { organizer = value; Touch(); }
        }

        public string RequiredAttendees
        {
            get { return requiredAttendees; }
            set { requiredAttendees = value; Touch(); }
        }

        public string OptionalAttendees
        {
            get { return optionalAttendees; }
            set { optionalAttendees = value; Touch(); }
        }

        public bool IsRecurring
        {
            get { return recurrencePattern != null; }
        }

        public RDORecurrencePattern GetRecurrencePattern()
        {
            if (recurrencePattern == null)
            {
                recurrencePattern = new RDORecurrencePattern(this);
                Touch();
            }
            return recurrencePattern;
        }

        /// <summary>
        /// A single occurrence of this series: a copy moved by the given offset, without a
        /// pattern of its own.
        /// </summary>
        internal RDOAppointmentItem CreateOccurrence(TimeSpan offset)
        {
            RDOAppointmentItem occurrence = new RDOAppointmentItem();
            CopyTo(occurrence);
            occurrence.start = start + offset;
            occurrence.end = end + offset;
            occurrence.allDayEvent = allDayEvent;
            occurrence.busyStatus = busyStatus;
            occurrence.location = location;
            occurrence.organizer = organizer;
            occurrence.requiredAttendees = requiredAttendees;
            occurrence.optionalAttendees = optionalAttendees;
            return occurrence;
        }
    }
}
