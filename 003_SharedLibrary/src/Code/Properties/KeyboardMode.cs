namespace SharedLibrary.Code.Properties
{
    public enum KeyboardMode
    {
        Replace,
        Append
    }
}
