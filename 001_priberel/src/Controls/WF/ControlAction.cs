namespace priberel.Controls.WF
{
    /// <summary>
    /// Playback step sent to a media control, e.g. the next or previous slide.
    /// </summary>
    public enum ControlAction
    {
        Play,
        Pause,
        Next,
        Prev
    }
}
