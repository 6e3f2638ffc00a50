namespace priberel.Controls
{
    /// <summary>
    /// Marks a chart control.
    /// </summary>
    public interface IChart
    {
    }
}
