namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Image of a media field in the display's field list (imageListMediaIcons): the text icon
    /// for text fields, the picture icon for fields showing media.
    /// </summary>
    public enum MediaFieldImageIndex
    {
        Text = 3,
        Screenshot = 8
    }
}
