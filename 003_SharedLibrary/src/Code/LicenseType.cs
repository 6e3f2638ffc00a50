namespace SharedLibrary.Code
{
    public enum LicenseType
    {
        Lite,
        LiteDS,
        Advanced,
        Pro,
        Premium,
        Jukebox,
        MobileBasic,
        MobileStandard,
        MobileExtended,
        MobileUnlimited
    }
}
