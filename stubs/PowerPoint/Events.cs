// Stand-in for the application event interface and its handler delegates of the PowerPoint interop
// assembly, as the event sink and provider in 002 use them. Nothing raises these events here.

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface EApplication
    {
        void WindowSelectionChange(Selection Sel);
        void WindowBeforeRightClick(Selection Sel, ref bool Cancel);
        void WindowBeforeDoubleClick(Selection Sel, ref bool Cancel);
        void PresentationClose(Presentation Pres);
        void PresentationSave(Presentation Pres);
        void PresentationOpen(Presentation Pres);
        void NewPresentation(Presentation Pres);
        void PresentationNewSlide(Slide Sld);
        void WindowActivate(Presentation Pres, DocumentWindow Wn);
        void WindowDeactivate(Presentation Pres, DocumentWindow Wn);
        void SlideShowBegin(SlideShowWindow Wn);
        void SlideShowNextBuild(SlideShowWindow Wn);
        void SlideShowNextSlide(SlideShowWindow Wn);
        void SlideShowEnd(Presentation Pres);
        void PresentationPrint(Presentation Pres);
        void SlideSelectionChanged(SlideRange SldRange);
        void ColorSchemeChanged(SlideRange SldRange);
        void PresentationBeforeSave(Presentation Pres, ref bool Cancel);
        void SlideShowNextClick(SlideShowWindow Wn, Effect nEffect);
        void AfterNewPresentation(Presentation Pres);
        void AfterPresentationOpen(Presentation Pres);
        void PresentationSync(Presentation Pres, Microsoft.Office.Core.MsoSyncEventType SyncEventType);
        void SlideShowOnNext(SlideShowWindow Wn);
        void SlideShowOnPrevious(SlideShowWindow Wn);
        void PresentationBeforeClose(Presentation Pres, ref bool Cancel);
        void ProtectedViewWindowOpen(ProtectedViewWindow pvWin);
        void ProtectedViewWindowBeforeEdit(ProtectedViewWindow pvWin, ref bool Cancel);
        void ProtectedViewWindowBeforeClose(ProtectedViewWindow pvWin, PpProtectedViewCloseReason Reason, ref bool Cancel);
        void ProtectedViewWindowActivate(ProtectedViewWindow pvWin);
        void ProtectedViewWindowDeactivate(ProtectedViewWindow pvWin);
    }

    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_WindowBeforeRightClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowNextBuildEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationPrintEventHandler(Presentation Pres);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_ColorSchemeChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_SlideShowNextClickEventHandler(SlideShowWindow Wn, Effect nEffect);
    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_AfterPresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSyncEventHandler(Presentation Pres, Microsoft.Office.Core.MsoSyncEventType SyncEventType);
    public delegate void EApplication_SlideShowOnNextEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowOnPreviousEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_ProtectedViewWindowOpenEventHandler(ProtectedViewWindow pvWin);
    public delegate void EApplication_ProtectedViewWindowBeforeEditEventHandler(ProtectedViewWindow pvWin, ref bool Cancel);
    public delegate void EApplication_ProtectedViewWindowBeforeCloseEventHandler(ProtectedViewWindow pvWin, PpProtectedViewCloseReason Reason, ref bool Cancel);
    public delegate void EApplication_ProtectedViewWindowActivateEventHandler(ProtectedViewWindow pvWin);
    public delegate void EApplication_ProtectedViewWindowDeactivateEventHandler(ProtectedViewWindow pvWin);
}
