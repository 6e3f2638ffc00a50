namespace priberel.AppCode
{
    /// <summary>
    /// Codes of the hardware buttons a command can be bound to; a command's HardwareButtonCode is
    /// compared with the numeric value of the active trigger.
    /// </summary>
    public static class HardwareButton
    {
        public const int None = 0;
    }
}
