namespace SharedLibrary.Code.Properties
{
    public enum TickMode
    {
        None,
        Horizontal,
        Vertical,
        // the pages name "no ticker" None, the text field Off
        Off = None
    }
}
