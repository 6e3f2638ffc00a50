namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the relay gateway commands.
    /// </summary>
    public static class RelayCommand
    {
        public const byte RELAY_SET_CHANNEL_MODE = 0xA3;
    }
}
