namespace priberel.Forms
{
    /// <summary>
    /// Where a project screen that is not full screen is placed.
    /// </summary>
    public enum ProjectLocationMode
    {
        Centered,
        TopLeft,
        UserDefined
    }
}
