namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the calendar (Outlook/Exchange) queries for the next appointment.
    /// </summary>
    public static class AppointmentCommand
    {
        public const byte GET_NAME = 0x00;
        public const byte GET_STATUS = 0x01;
        public const byte GET_IMAGE = 0x02;
        public const byte GET_TEXT = 0x03;
        public const byte GET_DATE_START = 0x04;
        public const byte GET_DATE_END = 0x05;
        public const byte GET_ATTENDEES = 0x06;
        public const byte GET_ACTIVE = 0x07;
        public const byte GET_TIME_START = 0x08;
        public const byte GET_TIME_END = 0x09;
        public const byte GET_LOCATION = 0x0A;
        public const byte GET_START_TIME_RELATIVE = 0x0B;
        public const byte GET_ORGANIZER = 0x0C;
        public const byte GET_CATEGORIES = 0x0D;
    }
}
