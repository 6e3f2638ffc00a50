namespace priberel.Controls
{
    /// <summary>
    /// Marks a label control.
    /// </summary>
    public interface ILabel
    {
    }
}
