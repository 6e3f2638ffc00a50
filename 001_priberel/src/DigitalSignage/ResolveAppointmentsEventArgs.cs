using System;
using System.Collections.Generic;
using priberel.Helper;

namespace priberel.DigitalSignage
{
    /// <summary>
    /// Asks the handler for the appointments between StartDate and EndDate; the handler fills
    /// Appointments.
    /// </summary>
    public class ResolveAppointmentsEventArgs : EventArgs
    {
        public ResolveAppointmentsEventArgs(DateTime start, DateTime end)
        {
            m_StartDate = start;
            m_EndDate = end;
            m_Appointments = new List<Appointment>();
        }

        private DateTime m_StartDate;

        public DateTime StartDate
        {
            get { return m_StartDate; }
        }

        private DateTime m_EndDate;

        public DateTime EndDate
        {
            get { return m_EndDate; }
        }

        private List<Appointment> m_Appointments;

        public List<Appointment> Appointments
        {
            get { return m_Appointments; }
            set { m_Appointments = value; }
        }
    }
}
