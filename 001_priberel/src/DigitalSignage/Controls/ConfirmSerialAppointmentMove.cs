namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Asks what to move when the appointment belongs to a series: Yes for the whole series, No
    /// for only this appointment, Cancel for nothing.
    /// </summary>
    public class ConfirmSerialAppointmentMove : ConfirmSerialAppointmentDelete
    {
        public ConfirmSerialAppointmentMove()
            : base("Move")
        {
        }
    }
}
