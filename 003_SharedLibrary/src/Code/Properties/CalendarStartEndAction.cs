namespace SharedLibrary.Code.Properties
{
    public enum CalendarStartEndAction
    {
        StopOnLastShow,
        TRIGGER
    }
}
