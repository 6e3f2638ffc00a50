/*
 * Contract for a status bar with a settable integer value range.
 */
namespace priberel.Controls
{
    public interface IStatusbar
    {
        int MinValue { get; set; }
        int MaxValue { get; set; }
    }
}
