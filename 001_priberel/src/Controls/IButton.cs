namespace priberel.Controls
{
    /// <summary>
    /// A button whose switch state can be set from a value.
    /// </summary>
    public interface IButton
    {
        void UpdateValueMethod(int val);
    }
}
