namespace priberel.Controls
{
    /// <summary>
    /// An indicator lamp that device feedback switches on and off.
    /// </summary>
    public interface IIndicator
    {
        bool StateIsOn { get; set; }
    }
}
