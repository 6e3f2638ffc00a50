/*
 * Connects .NET handlers to the COM events of an application object. It does this through the
 * connection point that a COM container exposes for a single outgoing event interface. The
 * constructor only stores the container. The first add_ call runs Init, which looks up the
 * connection point and creates the list of sink helpers. Each add_ method advises a fresh sink
 * helper that carries the handler and the cookie Advise returns. Each remove_ method unadvises the
 * first helper whose handler for that event matches, and releases the connection point if that
 * helper was the only one listed. All methods share one list and one connection point and lock on
 * this instance, and Dispose or the finalizer unadvises whatever is still listed.
 */
using System;
using System.Collections;
namespace Microsoft.Office.Interop.PowerPoint
{
    internal sealed partial class EApplication_EventProvider : EApplication_Event,  IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never cleared, so Init can look the connection point up
        /// again after a last remove_ or Cleanup has released it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per registered handler, for every event type together, in
        /// registration order. It is null before the first add_, after the last helper is removed
        /// and after Cleanup. It is created and nulled together with m_ConnectionPoint, so code
        /// that finds m_ConnectionPoint non-null relies on this list being non-null too.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs and null again after each release. The add_ methods test this
        /// field, not the list, to decide whether Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add_ methods while they hold the lock on this, and only when
        /// m_ConnectionPoint is null. A null container makes the FindConnectionPoint call throw
        /// NullReferenceException. A failing HRESULT from the lookup comes back as an exception
        /// before either field is assigned, so the calling add_ propagates it with the provider
        /// unchanged.
        /// </summary>
        private void Init()
        {
            // Receives the connection point from FindConnectionPoint. It is not copied into the
            // field if the lookup throws.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // Interface ID of the outgoing event interface served here. FindConnectionPoint
            // matches it against the container's connection points, and every sink advised later
            // must support this same interface.
            Guid       CLSID_EventSource 
                = new Guid(0x914934C2, 0x5A91, 0x11CF, 0x87, 0x00, 0x00, 0xAA, 0x00, 0x60, 0x26,
                           0x3B);
            // The COM signature takes the ID by ref. The local Guid is what gets passed, so no
            // shared state is exposed to the call.
            m_ConnectionPointContainer.FindConnectionPoint( ref CLSID_EventSource, out tempConnectionPoint) ;
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) tempConnectionPoint;
            // A fresh list on each Init. Any earlier list was set to null together with
            // m_ConnectionPoint by the code that released it, so no listed helper is lost here.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Registers h for window selection changes. It gives h its own sink helper and its own COM
        /// connection rather than adding it to a shared multicast delegate.
        /// </summary>
        public void add_WindowSelectionChange(EApplication_WindowSelectionChangeEventHandler h)
        { 
            // Locks the provider object itself, which is the same lock every add_, remove_ and
            // Cleanup takes. The list and the connection point therefore change one call at a
            // time.
            System.Threading.Monitor.Enter(this);
            try
            {
                // The connection point is looked up on the first registration of any event, not at
                // construction. It is looked up again after a release has set it back to null.
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                // Registers the helper as a sink with the connection point and gets back a cookie
                // that names this one link. If the HRESULT fails, it surfaces as an exception here
                // and the list stays unchanged.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WindowSelectionChangeDelegate = h;
                // The helper is listed only after its cookie and delegate are stored, so remove_
                // and Cleanup never find a helper without a cookie to unadvise.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                // Runs even when Init or Advise throws, so a failed registration never leaves the
                // provider locked.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Ends at most one window-selection-change registration equal to h. It searches the shared
        /// list from the front and releases the whole connection when the removed helper was the
        /// only one.
        /// </summary>
        public void remove_WindowSelectionChange(EApplication_WindowSelectionChangeEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null before any add_, after the last handler is removed and after Cleanup. In
                // each of these cases there is nothing to unadvise, so the call returns with no
                // change.
                if (m_aEventSinkHelpers != null)
                {
                    // Counts helpers of every event type, not only selection-change ones. It is
                    // read once, before any removal, and the release test below relies on that.
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        // Helpers registered for other events have a null field here and are
                        // skipped. Delegate.Equals compares target and method, so a newly built
                        // delegate for the same method on the same object still matches.
                        if (sinkHelper.m_WindowSelectionChangeDelegate != null && sinkHelper.m_WindowSelectionChangeDelegate.Equals(h) )
                        {
                            // RemoveAt uses i, the index just compared, so exactly the matched
                            // helper leaves the list before its cookie is passed to Unadvise.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // A count of 1, taken before RemoveAt, means the list is now empty.
                            // Example: with [selection A] the count is 1, so A's removal releases
                            // everything. With [selection A, activate B] the count is 2 and the
                            // connection stays for B.
                            if (helperCount == 1)
                            {
                                // Released only after Unadvise, because Unadvise goes through this
                                // same reference.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // With both fields null, the provider is back in its
                                // just-constructed state, and the next add_ of any event runs Init
                                // again.
                                m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match, so one call undoes one registration.
                            // Stopping here also avoids reading the shifted list or the stale
                            // helperCount bound.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers h for right-clicks and writes only m_WindowBeforeRightClickDelegate on the new
        /// helper. Example: adding right-click handler A and then selection-change handler B makes
        /// two helpers and two cookies on the one connection point.
        /// </summary>
        public void add_WindowBeforeRightClick(EApplication_WindowBeforeRightClickEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WindowBeforeRightClickDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Skips every helper whose right-click field is null, so handlers of other events are
        /// never unadvised here. Only the first helper whose field equals h is removed and
        /// unadvised.
        /// </summary>
        public void remove_WindowBeforeRightClick(EApplication_WindowBeforeRightClickEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowBeforeRightClickDelegate != null && sinkHelper.m_WindowBeforeRightClickDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The lock is taken before m_ConnectionPoint is tested. Two threads adding at once
        /// therefore cannot both see null and both run Init, which would overwrite one connection
        /// point and lose the other.
        /// </summary>
        public void add_WindowBeforeDoubleClick(EApplication_WindowBeforeDoubleClickEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WindowBeforeDoubleClickDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Trace: with the list [double-click A, activate B], helperCount is 2 and A matches at i =
        /// 0. A is removed and its cookie unadvised, but because the snapshot was 2 the connection
        /// point stays in place for B.
        /// </summary>
        public void remove_WindowBeforeDoubleClick(EApplication_WindowBeforeDoubleClickEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowBeforeDoubleClickDelegate != null && sinkHelper.m_WindowBeforeDoubleClickDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// If Advise throws, the helper never reaches the list and the finally still releases the
        /// lock. If Init had just run, the connection point and an empty list stay in place and the
        /// next add_ skips Init.
        /// </summary>
        public void add_PresentationClose(EApplication_PresentationCloseEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationCloseDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removing a handler that was never added, or removing one twice, walks the list without a
        /// match and changes nothing. No exception is raised for an unknown handler.
        /// </summary>
        public void remove_PresentationClose(EApplication_PresentationCloseEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationCloseDelegate != null && sinkHelper.m_PresentationCloseDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adding the same delegate twice advises two helpers with distinct cookies, giving two
        /// separate connections. Each later remove_PresentationSave call takes away one of them.
        /// </summary>
        public void add_PresentationSave(EApplication_PresentationSaveEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationSaveDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches using the stored delegate's Equals with h as argument. For multicast delegates
        /// this compares whole invocation lists, so a combined delegate must be removed with an
        /// equal combined delegate.
        /// </summary>
        public void remove_PresentationSave(EApplication_PresentationSaveEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationSaveDelegate != null && sinkHelper.m_PresentationSaveDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cookie and the delegate are set in the same locked block in which the helper is
        /// appended. Another thread therefore never observes a listed helper that is half filled.
        /// </summary>
        public void add_PresentationOpen(EApplication_PresentationOpenEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationOpenDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// helperCount is only the loop bound, and break ends the loop right after a removal. Every
        /// index the loop actually visits is still valid in the list.
        /// </summary>
        public void remove_PresentationOpen(EApplication_PresentationOpenEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationOpenDelegate != null && sinkHelper.m_PresentationOpenDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The list is the only record of the cookies. Without the entry appended here, this
        /// connection could not be ended later, because Unadvise needs the exact cookie that Advise
        /// returned.
        /// </summary>
        public void add_NewPresentation(EApplication_NewPresentationEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_NewPresentationDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Trace of the last-handler case: with [new-presentation A], helperCount is 1. A matches,
        /// is removed and unadvised, and then the connection point is released and both fields
        /// become null.
        /// </summary>
        public void remove_NewPresentation(EApplication_NewPresentationEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_NewPresentationDelegate != null && sinkHelper.m_NewPresentationDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Trace of a first registration on a fresh provider: m_ConnectionPoint is null, so Init
        /// finds the connection point and creates an empty list. Advise returns a cookie, say 7,
        /// which goes into m_dwCookie, and the list count becomes 1.
        /// </summary>
        public void add_PresentationNewSlide(EApplication_PresentationNewSlideEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationNewSlideDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unadvise runs while the connection point is still held. The release inside the
        /// helperCount == 1 branch comes afterwards, because Unadvise needs a live reference.
        /// </summary>
        public void remove_PresentationNewSlide(EApplication_PresentationNewSlideEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationNewSlideDelegate != null && sinkHelper.m_PresentationNewSlideDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cleanup takes the same lock, so Dispose or the finalizer cannot release the connection
        /// point between the Init check and the Advise call below.
        /// </summary>
        public void add_WindowActivate(EApplication_WindowActivateEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WindowActivateDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// A null h never matches. A helper passes the field test only when its activate field is
        /// set, and Equals(null) on a delegate returns false, so the list is left unchanged.
        /// </summary>
        public void remove_WindowActivate(EApplication_WindowActivateEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowActivateDelegate != null && sinkHelper.m_WindowActivateDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Handlers for different events share the single connection point found by Init, and only
        /// the helpers differ. Example: one activate and one deactivate handler give one connection
        /// point, two helpers and two cookies.
        /// </summary>
        public void add_WindowDeactivate(EApplication_WindowDeactivateEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WindowDeactivateDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The snapshot counts helpers of all event types. With [activate A, deactivate B],
        /// removing B sees helperCount 2, so A keeps the connection.
        /// </summary>
        public void remove_WindowDeactivate(EApplication_WindowDeactivateEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowDeactivateDelegate != null && sinkHelper.m_WindowDeactivateDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Can be called after Dispose, because Cleanup leaves m_ConnectionPointContainer set. This
        /// call then re-runs Init, and the provider works again until the next Cleanup.
        /// </summary>
        public void add_SlideShowBegin(EApplication_SlideShowBeginEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowBeginDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// With a null list it returns at once without touching m_ConnectionPoint, which is null in
        /// all the same states because the two fields are always nulled together.
        /// </summary>
        public void remove_SlideShowBegin(EApplication_SlideShowBeginEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowBeginDelegate != null && sinkHelper.m_SlideShowBeginDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cookie is an int out value kept in the helper's m_dwCookie. This provider never
        /// interprets it and only hands it back to Unadvise.
        /// </summary>
        public void add_SlideShowNextBuild(EApplication_SlideShowNextBuildEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowNextBuildDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// One call undoes one registration. If a handler was added three times, three calls are
        /// needed, and matches are removed from the front of the list.
        /// </summary>
        public void remove_SlideShowNextBuild(EApplication_SlideShowNextBuildEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowNextBuildDelegate != null && sinkHelper.m_SlideShowNextBuildDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Raises nothing itself. Its only effects are one more list entry and one more COM
        /// connection, both made under the lock that finally releases even when Init or Advise
        /// throws.
        /// </summary>
        public void add_SlideShowNextSlide(EApplication_SlideShowNextSlideEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowNextSlideDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// RemoveAt runs before Unadvise. If Unadvise throws, the helper is already out of the
        /// list, the exception leaves after the lock is released, and Cleanup will not see that
        /// cookie again.
        /// </summary>
        public void remove_SlideShowNextSlide(EApplication_SlideShowNextSlideEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowNextSlideDelegate != null && sinkHelper.m_SlideShowNextSlideDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The helper stores both the cookie and the slide-show-end delegate. Removal finds the
        /// connection by handler and ends it by cookie, and this is the only place these two values
        /// are set for this event.
        /// </summary>
        public void add_SlideShowEnd(EApplication_SlideShowEndEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowEndDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// RemoveAt shifts every later helper down by one index. The loop ends right after that
        /// call, so the shift never causes an element to be skipped or read twice.
        /// </summary>
        public void remove_SlideShowEnd(EApplication_SlideShowEndEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowEndDelegate != null && sinkHelper.m_SlideShowEndDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Example: calls with handlers A, B and A produce three print helpers, each with its own
        /// cookie. The list order is the order of the calls.
        /// </summary>
        public void add_PresentationPrint(EApplication_PresentationPrintEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationPrintDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Continuing the example: with print helpers [A, B, A], removing A takes index 0 and
        /// leaves [B, A]. The snapshot was 3, so the connection point stays.
        /// </summary>
        public void remove_PresentationPrint(EApplication_PresentationPrintEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationPrintDelegate != null && sinkHelper.m_PresentationPrintDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Init runs inside the try. If the lookup fails, the lock is still released, no helper
        /// exists, and m_ConnectionPoint stays null so the next add_ retries the lookup.
        /// </summary>
        public void add_SlideSelectionChanged(EApplication_SlideSelectionChangedEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideSelectionChangedDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The release branch tests the count from before RemoveAt. A value of 1 means the list is
        /// now empty, which is why both fields can be nulled without dropping any cookie still in
        /// use.
        /// </summary>
        public void remove_SlideSelectionChanged(EApplication_SlideSelectionChangedEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideSelectionChangedDelegate != null && sinkHelper.m_SlideSelectionChangedDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only this method writes m_ColorSchemeChangedDelegate, and only remove_ColorSchemeChanged
        /// reads it here. Cleanup ignores delegates and works from cookies alone.
        /// </summary>
        public void add_ColorSchemeChanged(EApplication_ColorSchemeChangedEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ColorSchemeChangedDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// ReleaseComObject drops this wrapper's hold on the connection point, while
        /// m_ConnectionPointContainer is kept. A later Init can then request the connection point
        /// from the container again.
        /// </summary>
        public void remove_ColorSchemeChanged(EApplication_ColorSchemeChangedEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ColorSchemeChangedDelegate != null && sinkHelper.m_ColorSchemeChangedDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Example: after add_PresentationBeforeSave(A) and add_PresentationSave(B), the list is [A
        /// helper, B helper]. Each was advised separately and can be ended only through its own
        /// remove_ method or by Cleanup.
        /// </summary>
        public void add_PresentationBeforeSave(EApplication_PresentationBeforeSaveEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationBeforeSaveDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// While the lock is held no add_ can append, so the helperCount snapshot matches the
        /// list's real length for the whole search.
        /// </summary>
        public void remove_PresentationBeforeSave(EApplication_PresentationBeforeSaveEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationBeforeSaveDelegate != null && sinkHelper.m_PresentationBeforeSaveDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// A new helper is created on every call. It is referenced by the list and, through Advise,
        /// by the connection point, and it leaves the list only through a remove_ match or when the
        /// list is nulled.
        /// </summary>
        public void add_SlideShowNextClick(EApplication_SlideShowNextClickEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowNextClickDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Searches in list order. When the same handler was registered several times, the earliest
        /// registration, holding the earliest cookie, is ended first.
        /// </summary>
        public void remove_SlideShowNextClick(EApplication_SlideShowNextClickEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowNextClickDelegate != null && sinkHelper.m_SlideShowNextClickDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The lock is released in finally rather than after the last statement. An exception from
        /// Advise therefore does not block every later add_, remove_ and Cleanup.
        /// </summary>
        public void add_AfterNewPresentation(EApplication_AfterNewPresentationEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_AfterNewPresentationDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Trace with after-new-presentation handlers [A, B]: removing B checks index 0 (A, no
        /// match) and then index 1 (B, match), leaving [A]. The snapshot was 2, so nothing is
        /// released.
        /// </summary>
        public void remove_AfterNewPresentation(EApplication_AfterNewPresentationEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_AfterNewPresentationDelegate != null && sinkHelper.m_AfterNewPresentationDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Writes m_AfterPresentationOpenDelegate, not the field used by add_PresentationOpen.
        /// Handlers for the two events live in separate helpers and are removed only by their own
        /// remove_ methods.
        /// </summary>
        public void add_AfterPresentationOpen(EApplication_AfterPresentationOpenEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_AfterPresentationOpenDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// When the release branch runs, the provider returns to its state just after construction,
        /// so later adds and Dispose behave as they would for a new object.
        /// </summary>
        public void remove_AfterPresentationOpen(EApplication_AfterPresentationOpenEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_AfterPresentationOpenDelegate != null && sinkHelper.m_AfterPresentationOpenDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The helper is passed to Advise as the sink object. The connection point needs it to
        /// support the interface found in Init, otherwise Advise fails and nothing is listed.
        /// </summary>
        public void add_PresentationSync(EApplication_PresentationSyncEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationSyncDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Works only on the list and the connection point. The delegate h is not invoked or
        /// changed, and the matched helper is simply dropped from the list after its cookie is
        /// unadvised.
        /// </summary>
        public void remove_PresentationSync(EApplication_PresentationSyncEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationSyncDelegate != null && sinkHelper.m_PresentationSyncDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Monitor locks are reentrant. A call from a thread that already holds this provider's
        /// lock enters at once, while a call from another thread waits for the current add_,
        /// remove_ or Cleanup to finish.
        /// </summary>
        public void add_SlideShowOnNext(EApplication_SlideShowOnNextEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowOnNextDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Example: with [on-next A, on-previous B], removing A takes index 0 and unadvises A's
        /// cookie. The snapshot was 2, so B keeps the connection.
        /// </summary>
        public void remove_SlideShowOnNext(EApplication_SlideShowOnNextEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowOnNextDelegate != null && sinkHelper.m_SlideShowOnNextDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Each registration is its own Advise call and its own list entry, so the number of COM
        /// connections grows with the number of handlers. The list grows by exactly one on success.
        /// </summary>
        public void add_SlideShowOnPrevious(EApplication_SlideShowOnPreviousEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SlideShowOnPreviousDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Equality follows Delegate.Equals on the stored handler. Two lambdas written at different
        /// places compile to different methods and do not match, so removal needs the same delegate
        /// that was added or one built from the same method and target.
        /// </summary>
        public void remove_SlideShowOnPrevious(EApplication_SlideShowOnPreviousEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SlideShowOnPreviousDelegate != null && sinkHelper.m_SlideShowOnPreviousDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Does not check for an existing equal handler before Advise. The list can therefore hold
        /// several helpers with equal before-close delegates, each with its own cookie.
        /// </summary>
        public void add_PresentationBeforeClose(EApplication_PresentationBeforeCloseEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PresentationBeforeCloseDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The lock is held across Unadvise and ReleaseComObject. These COM calls finish before
        /// another thread can add a handler and observe the fields being cleared.
        /// </summary>
        public void remove_PresentationBeforeClose(EApplication_PresentationBeforeCloseEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PresentationBeforeCloseDelegate != null && sinkHelper.m_PresentationBeforeCloseDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// After a successful call, m_ConnectionPoint is non-null, the list is one entry longer,
        /// and the new helper's protected-view-open field holds h. If the list was null, Init has
        /// created it first.
        /// </summary>
        public void add_ProtectedViewWindowOpen(EApplication_ProtectedViewWindowOpenEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ProtectedViewWindowOpenDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Returns normally whether or not a match was found. Callers cannot tell from this method
        /// whether a registration was removed.
        /// </summary>
        public void remove_ProtectedViewWindowOpen(EApplication_ProtectedViewWindowOpenEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ProtectedViewWindowOpenDelegate != null && sinkHelper.m_ProtectedViewWindowOpenDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Init runs only when m_ConnectionPoint is null, not when the list is empty. An empty list
        /// with a live connection point arises only when Advise failed right after Init, and then
        /// that connection point is reused.
        /// </summary>
        public void add_ProtectedViewWindowBeforeEdit(EApplication_ProtectedViewWindowBeforeEditEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ProtectedViewWindowBeforeEditDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The loop index i is also what RemoveAt receives, so the removed element is exactly the
        /// helper just compared and not one found by a second search.
        /// </summary>
        public void remove_ProtectedViewWindowBeforeEdit(EApplication_ProtectedViewWindowBeforeEditEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ProtectedViewWindowBeforeEditDelegate != null && sinkHelper.m_ProtectedViewWindowBeforeEditDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Each added helper keeps a reference to h, so the handler's target stays reachable from
        /// the list for as long as the helper is listed.
        /// </summary>
        public void add_ProtectedViewWindowBeforeClose(EApplication_ProtectedViewWindowBeforeCloseEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ProtectedViewWindowBeforeCloseDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// After a match, this provider holds no further reference to the helper, or through it to
        /// h, because the list entry is gone and the cookie has been unadvised.
        /// </summary>
        public void remove_ProtectedViewWindowBeforeClose(EApplication_ProtectedViewWindowBeforeCloseEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ProtectedViewWindowBeforeCloseDelegate != null && sinkHelper.m_ProtectedViewWindowBeforeCloseDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// All events share one list and one connection point. If any handler of any event is
        /// registered, m_ConnectionPoint is already set and Init is skipped here.
        /// </summary>
        public void add_ProtectedViewWindowActivate(EApplication_ProtectedViewWindowActivateEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ProtectedViewWindowActivateDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Trace with [activate A, protected-view activate C]: index 0 is skipped because its
        /// protected-view-activate field is null, and C matches at index 1. The snapshot was 2, so
        /// the connection point is kept for A.
        /// </summary>
        public void remove_ProtectedViewWindowActivate(EApplication_ProtectedViewWindowActivateEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ProtectedViewWindowActivateDelegate != null && sinkHelper.m_ProtectedViewWindowActivateDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Differs from the other add_ methods only in the field it writes,
        /// m_ProtectedViewWindowDeactivateDelegate. Any change to the registration steps has to be
        /// made in every add_ method alike.
        /// </summary>
        public void add_ProtectedViewWindowDeactivate(EApplication_ProtectedViewWindowDeactivateEventHandler h)
        { 
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) 
                    Init();

                EApplication_SinkHelper sinkHelper = new EApplication_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ProtectedViewWindowDeactivateDelegate = h;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stays in step with Cleanup. Both end connections only through cookies held in the list,
        /// so any helper taken out of the list must be unadvised at the same time.
        /// </summary>
        public void remove_ProtectedViewWindowDeactivate(EApplication_ProtectedViewWindowDeactivateEventHandler h)
        {          
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        EApplication_SinkHelper sinkHelper = (EApplication_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_ProtectedViewWindowDeactivateDelegate != null && sinkHelper.m_ProtectedViewWindowDeactivateDelegate.Equals(h) )
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// No COM work happens here, so connecting is deferred to the first add_. The cast throws
        /// InvalidCastException if pContainer does not support IConnectionPointContainer. A null
        /// pContainer passes the cast and fails later, in Init.
        /// </summary>
        public EApplication_EventProvider(object pContainer)
        {
            // Kept for the whole lifetime of the provider. Neither Cleanup nor the remove_ methods
            // clear it.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pContainer;
        }        

        /// <summary>
        /// Cleanup runs before SuppressFinalize, so the finalizer is skipped only once the cookies
        /// have been dealt with. The provider stays usable afterwards, because a later add_ finds
        /// m_ConnectionPoint null and runs Init on the stored container.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this); 
        }

        /// <summary>
        /// Runs only when Dispose was not called. It uses the same Cleanup, which takes the lock on
        /// this and discards exceptions, so none escapes the finalizer from this path.
        /// </summary>
        ~EApplication_EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Ends every advised sink's connection and releases the connection point.
        /// </summary>
        private void Cleanup()
        {
            // Same lock as the add_ and remove_ methods, so Cleanup cannot run in the middle of a
            // registration change.
            System.Threading.Monitor.Enter(this);
            // Any exception from Unadvise or ReleaseComObject is caught and discarded below. The
            // remaining steps of this block are then skipped and the fields keep their current
            // values.
            try
            {
                // Null means Init never ran, the last handler was removed, or Cleanup already ran.
                // Nothing is left to end in those cases, so calling Dispose twice does nothing the
                // second time.
                if (m_ConnectionPoint != null)
                {
                    // Unadvises each cookie still listed. Helpers already ended by a remove_
                    // method are no longer in the list, so no cookie is unadvised twice. Example:
                    // after adding A and B and removing A, only B's cookie is unadvised here.
                    foreach (EApplication_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    // Released only after the loop, because every Unadvise call goes through this
                    // reference.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    // Nulling both fields makes a repeated Cleanup a no-op and makes the next add_
                    // rebuild both through Init.
                    m_aEventSinkHelpers = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Pairs with the Enter above and runs on every path, including the
                // swallowed-exception path.
                System.Threading.Monitor.Exit(this);
            }
        }

    }
}
