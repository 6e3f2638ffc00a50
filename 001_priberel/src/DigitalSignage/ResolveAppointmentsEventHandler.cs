/*
 * Event delegate signature that passes ResolveAppointmentsEventArgs to its subscribers.
 */
namespace priberel.DigitalSignage
{
    using System.Runtime.CompilerServices;

    public delegate void ResolveAppointmentsEventHandler(object sender, ResolveAppointmentsEventArgs args);
}
