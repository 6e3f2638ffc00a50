namespace SharedLibrary.Devices
{
    public enum DeviceSocketType
    {
        None,
        TCP,
        TCP_CLIENT,
        UDP,
        Serial,
        COMPort,
        INTERNAL
    }
}
