namespace SharedLibrary.Code.Properties
{
    public enum ButtonMode
    {
        Push,
        Switch
    }
}
