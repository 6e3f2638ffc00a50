namespace SharedLibrary.Code
{
    public enum CommandType
    {
        Send,
        Get,
        Link,
        // the device catalogues mark queries Get, the viewer's dispatch reads them as INFO
        INFO = Get
    }
}
