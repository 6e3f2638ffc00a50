namespace SharedLibrary.Code.Properties
{
    public enum TickMode
    {
        None,
        Horizontal,
        Vertical,
        Off
    }
}
