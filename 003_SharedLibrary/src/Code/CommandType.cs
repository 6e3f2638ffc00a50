namespace SharedLibrary.Code
{
    public enum CommandType
    {
        Send,
        Get,
        Link,
        INFO
    }
}
