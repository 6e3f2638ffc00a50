namespace SharedLibrary.Code
{
    public enum Platform
    {
        XP,
        CE
    }
}
