namespace priberel.Controls
{
    /// <summary>
    /// Marks an on-screen keyboard; the page sends it pointer moves to light the key under the
    /// pointer.
    /// </summary>
    public interface IKeyboard
    {
    }
}
