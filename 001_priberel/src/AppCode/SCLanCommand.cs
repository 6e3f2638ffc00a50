namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the DMX LAN interface commands that the executor handles itself; every
    /// other code is sent as it is.
    /// </summary>
    public static class SCLanCommand
    {
        public const byte SET_STATUS_CMD = 0xA2;
        public const byte SET_CURRENT_STATUS_CMD = 0xA3;
        public const byte SET_HISTORY_CMD = 0xA5;
        public const byte SET_CHNLVAL_FADE_CMD = 0xAB;
        public const byte SET_GRPLVAL_FADE_CMD = 0xAC;
        public const byte SET_CHNLVAL3S_FADE_CMD = 0xAD;
    }
}
