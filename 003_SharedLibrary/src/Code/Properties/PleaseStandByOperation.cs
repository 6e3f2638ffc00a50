namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// How a control shows that it is busy: with the stand-by text or with the project's PleaseStandByImage.
    /// </summary>
    public enum PleaseStandByOperation
    {
        Text,
        Image
    }
}
