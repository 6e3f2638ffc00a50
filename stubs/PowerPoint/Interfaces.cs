// Stand-in for the rest of the PowerPoint interop assembly (Microsoft.Office.Interop.PowerPoint): plain
// interfaces with only the members that the interop part in 002 and the viewer's WFMediaPPT use. There is
// no PowerPoint here, so nothing implements them; they let the code compile and run.
using System.Collections;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Collection
    {
        IEnumerator GetEnumerator();
        object _Index(int Index);
        int Count { get; }
        Application Application { get; }
        object Parent { get; }
    }

    public interface Application
    {
        int HWND { get; }
    }

    public interface _Presentation
    {
        Application Application { get; }
        SlideShowWindow SlideShowWindow { get; }
    }

    public interface Presentation : _Presentation
    {
    }

    public interface SlideShowWindow
    {
        SlideShowView View { get; }
    }

    public interface SlideShowView
    {
        void Next();
        void Previous();
    }

    public interface Row { }
    public interface TabStops { }
    public interface Effect { }
    public interface Selection { }
    public interface DocumentWindow { }
    public interface ProtectedViewWindow { }
    public interface Slide { }
    public interface SlideRange { }
    public interface MasterEvents { }
    public interface MasterEvents_Event { }
    public interface SldEvents { }
    public interface SldEvents_Event { }
    public interface EApplication_Event { }

    public enum PpProtectedViewCloseReason { }
}

namespace Microsoft.Office.Core
{
    public enum MsoSyncEventType { }
}
