namespace priberel.Controls
{
    /// <summary>
    /// Marks a slider; the page sends it pointer moves while it is touched.
    /// </summary>
    public interface IFader
    {
    }
}
