namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the status queries sent to a show control server (same codes as the
    /// device catalogue's Get commands).
    /// </summary>
    public static class InfoCommand
    {
        public const byte GET_APP_STATUS = 76;
        public const byte GET_LAST_ERROR_OR_WARNING = 84;
        public const byte GET_APP_VERSION = 86;
        public const byte GET_LOOP_ENABLED = 87;
        public const byte GET_CURRENT_LOCATOR_POSITION = 88;
        public const byte GET_TIMELINE_NAME = 89;
        public const byte GET_SLAVE_NAME = 90;
        public const byte GET_SLAVE_IP = 91;
        public const byte GET_SLAVE_STATUS = 92;
    }
}
