using SharedLibrary.Code.Properties;

namespace priberel.Controls.WF
{
    /// <summary>
    /// Area of a page that a real Windows Forms control fills, e.g. the calendar or a playlist
    /// combo box of the jukebox pages. The page adds that control itself and finds it again by
    /// name with FindDesignBedControl; the bed only keeps the place.
    /// </summary>
    public class WFDesignBed : WFControl
    {
        public WFDesignBed(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }
    }
}
