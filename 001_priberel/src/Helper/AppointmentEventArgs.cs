#region Using Directives
using System;
#endregion



namespace priberel.Helper
{
    /// <summary>
    /// Class AppointmentEventArgs
    /// 
    /// Implements the <see cref="EventArgs">EventArgs</see> and provides appointmint specific data <see cref="Appointment">Appointment</see>.
    /// </summary>
    public class AppointmentEventArgs : EventArgs
    {
        /// <summary>
        /// Takes an appointment and stores it.
        /// </summary>
        /// <param name="appointment">The appointment where the event happend.</param>
        public AppointmentEventArgs(Appointment appointment)
        {
            // Stored as given; null is not rejected, so Appointment may return null.
            this.m_Appointment = appointment;
        }

        /// <summary>
        /// Returns the appointment.
        /// </summary>
        public Appointment Appointment
        {
            get { return this.m_Appointment; }
        }

        /// <summary>
        /// The stored appointment.
        /// </summary>
        private Appointment m_Appointment;
    }
}
