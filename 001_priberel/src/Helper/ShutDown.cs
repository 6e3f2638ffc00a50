namespace priberel.Helper
{
    /// <summary>
    /// Flags of the WMI method Win32_OperatingSystem.Win32Shutdown.
    /// </summary>
    public enum ShutDown
    {
        LogOff = 0,
        Reboot = 2,
        PowerOff = 8
    }
}
