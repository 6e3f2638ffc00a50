namespace SharedLibrary.Devices
{
    public enum SerialDriverReadMode
    {
        ReadDriverHeader,
        ReadDriverBody
    }
}
