namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Image of a display group or display in the display tree and list (imageListTreeView).
    /// </summary>
    public enum SlaveImageIndex
    {
        Group = 2,
        SlaveDisconnected = 3,
        SlaveConnected = 4,
        SlaveDisconnectedWithWarning = 5
    }
}
