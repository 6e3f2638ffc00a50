namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Mouse state of a control, which decides the image it shows. Pressed and ACTIVE (a switch
    /// that is on) are aliases of Down, DEFAULT of Normal.
    /// </summary>
    public enum ObjectStatus
    {
        Normal,
        MouseOver,
        Down,

        Pressed = Down,
        ACTIVE = Down,
        DEFAULT = Normal
    }
}
