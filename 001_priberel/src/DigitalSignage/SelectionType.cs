/*
 * Selection kinds; DateRange is 0, so it is the default value.
 */
namespace priberel.DigitalSignage
{
    public enum SelectionType
    {
        Appointment = 1,
        DateRange = 0,
        None = 2
    }
}
