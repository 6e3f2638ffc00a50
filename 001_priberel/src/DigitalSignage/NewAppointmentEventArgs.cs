using System;

namespace priberel.DigitalSignage
{
    /// <summary>
    /// Data of the NewAppointmentEventHandler event.
    /// </summary>
    public class NewAppointmentEventArgs : EventArgs
    {
    }
}
