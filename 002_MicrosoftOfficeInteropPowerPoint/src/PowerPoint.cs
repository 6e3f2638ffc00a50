/*
 * Lets .NET code receive PowerPoint COM events through the COM connection-point protocol. The
 * `*_SinkHelper` classes implement PowerPoint's event interfaces so a COM event source can call
 * into them. `EApplication_SinkHelper` turns each incoming call into a call on a matching public
 * delegate field. The provider classes hold the event source as an `IConnectionPointContainer`.
 * Their `Init` looks up one connection point by a fixed interface ID and creates an empty list for
 * sink helpers. A provider must be constructed with the event source before `Init` runs, and its
 * connection point and list stay null until then.
 */
namespace Microsoft.Office.Interop.PowerPoint
{


    /// <summary>
    /// `FHidden` marks the type as hidden in type libraries. `ClassInterfaceType.None` means COM
    /// callers see only the implemented `MasterEvents` interface, not a class interface generated
    /// from the public members.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class MasterEvents_SinkHelper : global::Microsoft.Office.Interop.PowerPoint.MasterEvents
    {
        /// <summary>
        /// This is a public mutable field, so whoever holds the helper can read or overwrite it
        /// directly. Its width matches the DWORD cookie that `IConnectionPoint.Advise` returns and
        /// `Unadvise` takes.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// The constructor is internal, so only this assembly can create sinks, while the type
        /// stays public for COM. Setting the cookie to zero leaves the same state as default field
        /// initialization.
        /// </summary>
        internal MasterEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Wraps the event source for master events. The constructor stores only the container. `Init`
    /// must run before `m_ConnectionPoint` or `m_aEventSinkHelpers` holds anything other than null.
    /// </summary>
    internal sealed class MasterEvents_EventProvider : global::Microsoft.Office.Interop.PowerPoint.MasterEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor from the caller's object. `Init` depends on it being
        /// non-null.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// A non-generic `ArrayList`, so entries are stored as `object` and must be cast when read
        /// back. It is created empty by `Init` and is null before that.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// This is filled from `FindConnectionPoint` in `Init`. It is the object on which sinks
        /// would be advised and unadvised for this event interface.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point, then allocates the sink list. If the lookup throws, the
        /// list is never created.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // `Guid(byte[])` requires exactly 16 bytes and throws `ArgumentException` otherwise.
            // It reads the first four, next two and next two bytes as little-endian integers, so
            // this array is not in the order of the usual printed GUID text. It differs from the
            // array in `SldEvents_EventProvider` only in its first byte.
            global::System.Guid iid = new System.Guid(new byte[] {
                0xd2,0x34,0x49,0x91,0x91,0x5a,0xcf,0x11,0x87,0x00,0x00,0xaa,0x00,0x60,0x26,0x3b                                                                });
            // `FindConnectionPoint` on the `ComTypes` interface is declared as returning void. A
            // failing HRESULT, such as the source not supporting this interface ID, therefore
            // surfaces as an exception instead of leaving `tempConnectionPoint` null.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tempConnectionPoint);
            // The out value already has this type, so the cast cannot fail and only assigns it to
            // the field.
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint;
            // Allocated after the lookup, so a provider whose lookup threw keeps a null list.
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// No COM lookup happens here. `objectWithEvents` is only cast and stored, and the
        /// connection-point search waits for `Init`.
        /// </summary>
        public MasterEvents_EventProvider(object objectWithEvents)
        {
            // An object that does not implement `IConnectionPointContainer` makes this cast throw
            // `InvalidCastException` at construction. A null argument passes the cast and is
            // stored as null, so a later `Init` would fail with `NullReferenceException` on
            // `FindConnectionPoint`.
            this.m_ConnectionPointContainer =
            (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)objectWithEvents;
        }
        

        /// <summary>
        /// `Dispose` is part of `IDisposable`, so callers can wrap the provider in a `using` block.
        /// </summary>
        public void Dispose()
        {
            // This only tells the garbage collector not to run a finalizer for this instance. The
            // connection point, the container and the sink list keep their current values.
            global::System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Same attributes and role as `MasterEvents_SinkHelper`, but it implements the slide event
    /// interface `SldEvents`. COM callers see only that interface.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class SldEvents_SinkHelper : global::Microsoft.Office.Interop.PowerPoint.SldEvents
    {
        /// <summary>
        /// Same public cookie slot as in the master sink. It is set to zero by the internal
        /// constructor below.
        /// </summary>
        public int m_dwCookie;
        internal SldEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// This is the slide-event counterpart of `MasterEvents_EventProvider`. Its construction, lazy
    /// `Init` and `Dispose` behave identically, and it differs only in the interface ID it looks
    /// up.
    /// </summary>
    internal sealed class SldEvents_EventProvider : global::Microsoft.Office.Interop.PowerPoint.SldEvents_Event, global::System.IDisposable
    {
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // This 16-byte array is read by `Guid` with the same little-endian layout as in the
            // master provider. Editing or copying it means keeping the length at 16 and changing
            // only the bytes that identify the wanted interface.
            global::System.Guid iid = new System.Guid(new byte[] {
                0x6d,0x34,0x49,0x91,0x91,0x5a,0xcf,0x11,0x87,0x00,0x00,0xaa,0x00,0x60,0x26,0x3b                                                                });
            // Like the master provider, a source without this connection point makes the call
            // throw. `m_aEventSinkHelpers` then stays null.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tempConnectionPoint);
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// The constructor only casts and stores the source. Passing an object without
        /// `IConnectionPointContainer` throws here, while passing null defers the failure to
        /// `Init`.
        /// </summary>
        public SldEvents_EventProvider(object objectWithEvents)
        {
            this.m_ConnectionPointContainer =
            (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)objectWithEvents;
        }
        

        /// <summary>
        /// `Dispose` only suppresses finalization, as in the master provider. It does not touch the
        /// COM connection.
        /// </summary>
        public void Dispose()
        {
            global::System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Receives application-level events from PowerPoint through the `EApplication` interface. Each
    /// interface method checks its own delegate field and calls it when it is non-null. A handler
    /// can be attached or detached just by assigning that field, with no change to the COM
    /// registration.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class EApplication_SinkHelper : global::Microsoft.Office.Interop.PowerPoint.EApplication
    {
        /// <summary>
        /// There is one public delegate field per event method, and a null field means the event is
        /// ignored. Assigning a multicast delegate runs its handlers in invocation order.
        /// </summary>
        public EApplication_WindowSelectionChangeEventHandler m_WindowSelectionChangeDelegate;
        public EApplication_WindowBeforeRightClickEventHandler m_WindowBeforeRightClickDelegate;
        public EApplication_WindowBeforeDoubleClickEventHandler m_WindowBeforeDoubleClickDelegate;
        public EApplication_PresentationCloseEventHandler m_PresentationCloseDelegate;
        public EApplication_PresentationSaveEventHandler m_PresentationSaveDelegate;
        public EApplication_PresentationOpenEventHandler m_PresentationOpenDelegate;
        public EApplication_NewPresentationEventHandler m_NewPresentationDelegate;
        public EApplication_PresentationNewSlideEventHandler m_PresentationNewSlideDelegate;
        public EApplication_WindowActivateEventHandler m_WindowActivateDelegate;
        public EApplication_WindowDeactivateEventHandler m_WindowDeactivateDelegate;
        public EApplication_SlideShowBeginEventHandler m_SlideShowBeginDelegate;
        public EApplication_SlideShowNextBuildEventHandler m_SlideShowNextBuildDelegate;
        public EApplication_SlideShowNextSlideEventHandler m_SlideShowNextSlideDelegate;
        public EApplication_SlideShowEndEventHandler m_SlideShowEndDelegate;
        public EApplication_PresentationPrintEventHandler m_PresentationPrintDelegate;
        public EApplication_SlideSelectionChangedEventHandler m_SlideSelectionChangedDelegate;
        public EApplication_ColorSchemeChangedEventHandler m_ColorSchemeChangedDelegate;
        public EApplication_PresentationBeforeSaveEventHandler m_PresentationBeforeSaveDelegate;
        public EApplication_SlideShowNextClickEventHandler m_SlideShowNextClickDelegate;
        public EApplication_AfterNewPresentationEventHandler m_AfterNewPresentationDelegate;
        public EApplication_AfterPresentationOpenEventHandler m_AfterPresentationOpenDelegate;
        public EApplication_PresentationSyncEventHandler m_PresentationSyncDelegate;
        public EApplication_SlideShowOnNextEventHandler m_SlideShowOnNextDelegate;
        public EApplication_SlideShowOnPreviousEventHandler m_SlideShowOnPreviousDelegate;
        public EApplication_PresentationBeforeCloseEventHandler m_PresentationBeforeCloseDelegate;
        public EApplication_ProtectedViewWindowOpenEventHandler m_ProtectedViewWindowOpenDelegate;
        public EApplication_ProtectedViewWindowBeforeEditEventHandler m_ProtectedViewWindowBeforeEditDelegate;
        public EApplication_ProtectedViewWindowBeforeCloseEventHandler m_ProtectedViewWindowBeforeCloseDelegate;
        public EApplication_ProtectedViewWindowActivateEventHandler m_ProtectedViewWindowActivateDelegate;
        public EApplication_ProtectedViewWindowDeactivateEventHandler m_ProtectedViewWindowDeactivateDelegate;

        /// <summary>
        /// This is the same public cookie slot as in the other sinks. The constructor below sets it
        /// to zero.
        /// </summary>
        public int m_dwCookie;

        // EApplication Members

        public void WindowSelectionChange(global::Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            // With no handler assigned, the COM call returns at once and nothing else happens.
            if(m_WindowSelectionChangeDelegate != null)
                m_WindowSelectionChangeDelegate(Sel);
        }


        /// <summary>
        /// `Cancel` is passed by reference, so a handler that sets it to true changes the value
        /// PowerPoint sees when this method returns. With a multicast delegate, every handler
        /// shares the same variable, so the last writer wins. For example, if handler A sets true
        /// and then handler B sets false, the result is false.
        /// </summary>
        public void WindowBeforeRightClick(global::Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
            if(m_WindowBeforeRightClickDelegate != null)
                m_WindowBeforeRightClickDelegate(Sel, ref Cancel);
        }

        /// <summary>
        /// This uses the same by-reference `Cancel` flow as `WindowBeforeRightClick`. When no
        /// delegate is assigned, `Cancel` keeps whatever value PowerPoint passed in.
        /// </summary>
        public void WindowBeforeDoubleClick(global::Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
            if(m_WindowBeforeDoubleClickDelegate != null)
                m_WindowBeforeDoubleClickDelegate(Sel, ref Cancel);
        }

        /// <summary>
        /// For single-argument events such as this one, the presentation is passed straight through
        /// to the handler unchanged.
        /// </summary>
        public void PresentationClose(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_PresentationCloseDelegate != null)
                m_PresentationCloseDelegate(Pres);
        }

        public void PresentationSave(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_PresentationSaveDelegate != null)
                m_PresentationSaveDelegate(Pres);
        }

        public void PresentationOpen(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_PresentationOpenDelegate != null)
                m_PresentationOpenDelegate(Pres);
        }

        public void NewPresentation(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_NewPresentationDelegate != null)
                m_NewPresentationDelegate(Pres);
        }

        public void PresentationNewSlide(global::Microsoft.Office.Interop.PowerPoint.Slide Sld)
        {
            if(m_PresentationNewSlideDelegate != null)
                m_PresentationNewSlideDelegate(Sld);
        }

        /// <summary>
        /// The presentation and window are forwarded in the order PowerPoint supplies them,
        /// matching the delegate's parameter order.
        /// </summary>
        public void WindowActivate(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres, global::Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
            if(m_WindowActivateDelegate != null)
                m_WindowActivateDelegate(Pres, Wn);
        }

        public void WindowDeactivate(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres, global::Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
            if(m_WindowDeactivateDelegate != null)
                m_WindowDeactivateDelegate(Pres, Wn);
        }

        public void SlideShowBegin(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if(m_SlideShowBeginDelegate != null)
                m_SlideShowBeginDelegate(Wn);
        }

        public void SlideShowNextBuild(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if(m_SlideShowNextBuildDelegate != null)
                m_SlideShowNextBuildDelegate(Wn);
        }

        public void SlideShowNextSlide(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if(m_SlideShowNextSlideDelegate != null)
                m_SlideShowNextSlideDelegate(Wn);
        }

        public void SlideShowEnd(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_SlideShowEndDelegate != null)
                m_SlideShowEndDelegate(Pres);
        }

        public void PresentationPrint(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_PresentationPrintDelegate != null)
                m_PresentationPrintDelegate(Pres);
        }

        public void SlideSelectionChanged(global::Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
            if(m_SlideSelectionChangedDelegate != null)
                m_SlideSelectionChangedDelegate(SldRange);
        }

        public void ColorSchemeChanged(global::Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
            if(m_ColorSchemeChangedDelegate != null)
                m_ColorSchemeChangedDelegate(SldRange);
        }

        /// <summary>
        /// The handler can set `Cancel` to true before a save proceeds, and the updated value flows
        /// back through the `ref` parameter to the COM caller.
        /// </summary>
        public void PresentationBeforeSave(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            if(m_PresentationBeforeSaveDelegate != null)
                m_PresentationBeforeSaveDelegate(Pres, ref Cancel);
        }

        /// <summary>
        /// The effect argument is forwarded together with the slide show window. The sink does no
        /// inspection or null check of either value.
        /// </summary>
        public void SlideShowNextClick(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn, global::Microsoft.Office.Interop.PowerPoint.Effect nEffect)
        {
            if(m_SlideShowNextClickDelegate != null)
                m_SlideShowNextClickDelegate(Wn, nEffect);
        }

        public void AfterNewPresentation(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_AfterNewPresentationDelegate != null)
                m_AfterNewPresentationDelegate(Pres);
        }

        public void AfterPresentationOpen(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if(m_AfterPresentationOpenDelegate != null)
                m_AfterPresentationOpenDelegate(Pres);
        }

        /// <summary>
        /// The sync event type is a `Microsoft.Office.Core` enum and is passed through as-is, so
        /// values outside the named members reach the handler unchanged.
        /// </summary>
        public void PresentationSync(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres, global::Microsoft.Office.Core.MsoSyncEventType SyncEventType)
        {
            if(m_PresentationSyncDelegate != null)
                m_PresentationSyncDelegate(Pres, SyncEventType);
        }

        public void SlideShowOnNext(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if(m_SlideShowOnNextDelegate != null)
                m_SlideShowOnNextDelegate(Wn);
        }

        public void SlideShowOnPrevious(global::Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if(m_SlideShowOnPreviousDelegate != null)
                m_SlideShowOnPreviousDelegate(Wn);
        }

        /// <summary>
        /// This follows the same by-reference cancel pattern as `PresentationBeforeSave`. With no
        /// handler, `Cancel` returns exactly as PowerPoint sent it.
        /// </summary>
        public void PresentationBeforeClose(global::Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            if(m_PresentationBeforeCloseDelegate != null)
                m_PresentationBeforeCloseDelegate(Pres, ref Cancel);
        }

        public void ProtectedViewWindowOpen(global::Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWin)
        {
            if(m_ProtectedViewWindowOpenDelegate != null)
                m_ProtectedViewWindowOpenDelegate(pvWin);
        }

        /// <summary>
        /// A handler setting `Cancel` to true is passed back to PowerPoint through the `ref`
        /// parameter before leaving protected view.
        /// </summary>
        public void ProtectedViewWindowBeforeEdit(global::Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWin, ref bool Cancel)
        {
            if(m_ProtectedViewWindowBeforeEditDelegate != null)
                m_ProtectedViewWindowBeforeEditDelegate(pvWin, ref Cancel);
        }

        /// <summary>
        /// This is the only forwarder taking three arguments. The close reason is passed before the
        /// by-reference `Cancel`, matching the delegate signature, and reordering either side would
        /// break the call.
        /// </summary>
        public void ProtectedViewWindowBeforeClose(global::Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWin, global::Microsoft.Office.Interop.PowerPoint.PpProtectedViewCloseReason Reason, ref bool Cancel)
        {
            if(m_ProtectedViewWindowBeforeCloseDelegate != null)
                m_ProtectedViewWindowBeforeCloseDelegate(pvWin, Reason, ref Cancel);
        }

        public void ProtectedViewWindowActivate(global::Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWin)
        {
            if(m_ProtectedViewWindowActivateDelegate != null)
                m_ProtectedViewWindowActivateDelegate(pvWin);
        }

        /// <summary>
        /// This is the last of the thirty forwarders. Like the others, it does nothing when its
        /// delegate field is null.
        /// </summary>
        public void ProtectedViewWindowDeactivate(global::Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWin)
        {
            if(m_ProtectedViewWindowDeactivateDelegate != null)
                m_ProtectedViewWindowDeactivateDelegate(pvWin);
        }

        /// <summary>
        /// The constructor is internal, as in the other sinks. Its assignments give the same state
        /// as default field initialization: cookie zero and no handler for any of the thirty
        /// events, so every incoming call is ignored until a field is set.
        /// </summary>
        internal EApplication_SinkHelper()
        {
            m_dwCookie = 0;
            m_WindowSelectionChangeDelegate = null;
            m_WindowBeforeRightClickDelegate = null;
            m_WindowBeforeDoubleClickDelegate = null;
            m_PresentationCloseDelegate = null;
            m_PresentationSaveDelegate = null;
            m_PresentationOpenDelegate = null;
            m_NewPresentationDelegate = null;
            m_PresentationNewSlideDelegate = null;
            m_WindowActivateDelegate = null;
            m_WindowDeactivateDelegate = null;
            m_SlideShowBeginDelegate = null;
            m_SlideShowNextBuildDelegate = null;
            m_SlideShowNextSlideDelegate = null;
            m_SlideShowEndDelegate = null;
            m_PresentationPrintDelegate = null;
            m_SlideSelectionChangedDelegate = null;
            m_ColorSchemeChangedDelegate = null;
            m_PresentationBeforeSaveDelegate = null;
            m_SlideShowNextClickDelegate = null;
            m_AfterNewPresentationDelegate = null;
            m_AfterPresentationOpenDelegate = null;
            m_PresentationSyncDelegate = null;
            m_SlideShowOnNextDelegate = null;
            m_SlideShowOnPreviousDelegate = null;
            m_PresentationBeforeCloseDelegate = null;
            m_ProtectedViewWindowOpenDelegate = null;
            m_ProtectedViewWindowBeforeEditDelegate = null;
            m_ProtectedViewWindowBeforeCloseDelegate = null;
            m_ProtectedViewWindowActivateDelegate = null;
            m_ProtectedViewWindowDeactivateDelegate = null;
        }
    }
}
