/*
 * Event delegate signature that passes NewAppointmentEventArgs to its subscribers.
 */
namespace priberel.DigitalSignage
{
    using System.Runtime.CompilerServices;

    public delegate void NewAppointmentEventHandler(object sender, NewAppointmentEventArgs args);
}
