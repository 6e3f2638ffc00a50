namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the e-mail device commands.
    /// </summary>
    public static class EMailCommand
    {
        public const byte EMAIL_SENT = 0x01;
    }
}
