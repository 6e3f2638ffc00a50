/*
 * Contract for an embedded browser: navigation, history, reload, stop, visibility, and zoom by
 * step or to an absolute percentage.
 */
namespace priberel.Controls
{
    public interface IWebbrowser
    {
        void BrowseBack();
        void BrowseForward();
        void Refresh();
        void SetURL(string url);
        void SetVisible(bool visible);
        void Stop();
        void ZoomByStep(int step);
        void ZoomTo(int zoomFactorInPercent);
    }
}
