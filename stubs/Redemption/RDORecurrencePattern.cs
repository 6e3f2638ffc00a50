// Stand-in for the Redemption library (Outlook/Exchange MAPI session): recurrence of a calendar series (not the vendor's code).
using System;

namespace Redemption
{
    /// <summary>
    /// Repeats the series every Interval days, Occurrences times, or without end when NoEndDate
    /// is set. Occurrences are numbered from 1; the first is the series item's own time.
    /// </summary>
    public class RDORecurrencePattern
    {
        private readonly RDOAppointmentItem series;
        private int interval = 1;
        private int occurrences = 1;
        private bool noEndDate = false;

        internal RDORecurrencePattern(RDOAppointmentItem series)
        {
            this.series = series;
        }

        public int Interval
        {
            get { return interval; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                interval = value;
            }
        }

        public int Occurrences
        {
            get { return occurrences; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                occurrences = value;
                noEndDate = false;
            }
        }

        public bool NoEndDate
        {
            get { return noEndDate; }
            set { noEndDate = value; }
        }

        public RDOAppointmentItem GetOccurence(int index)
        {
            if (index < 1 || (!noEndDate && index > occurrences))
                throw new ArgumentOutOfRangeException("index");
            return series.CreateOccurrence(TimeSpan.FromDays((double)(index - 1) * interval));
        }
    }
}
