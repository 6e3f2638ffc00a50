namespace SharedLibrary.Code.Properties
{
    public enum OSType
    {
        XP
    }
}
