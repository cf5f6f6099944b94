/*
 * Bridges a COM object's outgoing event interface to .NET delegates. The constructor takes the
 * object as a connection point container. Each add_ method subscribes one handler by creating a
 * sink helper, advising the connection point with it and storing the sink with its cookie. Each
 * remove_ method finds the first stored sink holding an equal handler of the same kind, unadvises
 * it by cookie and drops it. The connection point is looked up lazily on the first subscription
 * and released when the last sink goes, so a later subscription looks it up afresh. All add and
 * remove calls lock on the provider instance, which serialises access to the shared list and
 * connection point.
 */
namespace EHREDITORLib {
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Threading;
    
    
internal sealed partial class _DEHREditorEvents_EventProvider :
    _DEHREditorEvents_Event, System.IDisposable
{
    /// <summary>
    /// Set once by the constructor and kept for the provider's lifetime. Init asks it for the
    /// connection point each time the connection point has to be found again.
    /// </summary>
    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

    /// <summary>
    /// Holds one sink helper per subscribed handler, across all event kinds. It is null before the
    /// first add and again after the last sink is removed, which is why each remove checks it
    /// first.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Shares the lifecycle of the sink list: both are created together in Init and cleared
    /// together when the last sink is removed.
    /// </summary>
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    /// <summary>
    /// Looks up the event interface's connection point on the container and starts a fresh, empty
    /// sink list. Callers run it under the lock whenever the connection point is null.
    /// </summary>
    private void Init()
    {
	    // Interface ID of the event source, built from its 16 bytes. It is passed by ref because
	    // FindConnectionPoint takes it that way.
	    var pSourceIID = new Guid(new byte[] { 83, 133, 235, 59, 9, 49, 134, 75, 147, 15, 101, 82, 54, 15, 228, 78 });

	    m_ConnectionPointContainer.FindConnectionPoint(ref pSourceIID, out var pCP);
        m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
        // Created here rather than in the constructor, so the list exists exactly when a
        // connection point does.
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Subscribes one SelectKeyword handler through its own COM connection. Adding the same handler
    /// twice makes two sinks and two connections, and each needs its own remove.
    /// </summary>
    public void add_SelectKeyword(_DEHREditorEvents_SelectKeywordEventHandler value)
    {
        // Every add and remove takes this same instance lock, so Init, Advise and the list update
        // happen as one step relative to other subscriptions.
        Monitor.Enter(this);
        try
        {
            // Null on first use and after the last handler was removed. In both cases Init fetches
            // the connection point again.
            if (m_ConnectionPoint == null)
                Init();
            // A new sink per handler. Only the delegate field for this event is set on it, so its
            // other event fields stay null and the other remove loops skip it.
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            // Registers the sink with the COM source, which returns a cookie identifying this one
            // connection for a later Unadvise.
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_SelectKeywordDelegate = value;
            // Added only after Advise succeeds. If Advise throws, nothing is recorded and the
            // finally still releases the lock.
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            // Releasing in finally keeps the instance lock from staying held if Init or Advise
            // throws.
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Unsubscribes one SelectKeyword handler. It scans sinks in insertion order and removes only
    /// the first whose SelectKeyword delegate equals value. An unknown or never-added handler
    /// changes nothing.
    /// </summary>
    public void remove_SelectKeyword(_DEHREditorEvents_SelectKeywordEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            // Null means no sinks exist, so the call returns without touching the connection
            // point.
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                // Count is read before any removal. The loop breaks right after removing, so the
                // stale count never indexes past the end.
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    // Sinks for other events hold null here and are passed over. Equals on
                    // delegates compares target and method, so a new delegate for the same method
                    // on the same object also matches.
                    if ((oSink.m_SelectKeywordDelegate != null) &&
                        (oSink.m_SelectKeywordDelegate.Equals(value)))
                    {
                        // Taken out of the list before Unadvise, so the list no longer holds it
                        // even if Unadvise throws.
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        // nCount still holds the size from before RemoveAt, so 1 means the list is
                        // now empty. Example: with two sinks, removing one gives nCount 2 and the
                        // connection point stays; removing the other later gives nCount 1 and it
                        // is released.
                        if (nCount == 1)
                        {
                            // Releases the runtime callable wrapper's reference to the connection
                            // point. Both fields are nulled so the next add goes through Init.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Stops at the first match, so a handler added twice needs two removes.
                        // Example: add h, add h, then remove h leaves one sink still advised.
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Same subscription steps as add_SelectKeyword, filling the DocumentModify delegate field of a
    /// new sink.
    /// </summary>
    public void add_DocumentModify(_DEHREditorEvents_DocumentModifyEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_DocumentModifyDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Mirrors remove_SelectKeyword but matches on the DocumentModify delegate field. A sink added
    /// for another event is never removed here, even if it wraps the same method.
    /// </summary>
    public void remove_DocumentModify(_DEHREditorEvents_DocumentModifyEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_DocumentModifyDelegate != null) &&
                        (oSink.m_DocumentModifyDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a KeyDown handler with its own sink and cookie, following the same order: lock,
    /// lazy Init, Advise, record.
    /// </summary>
    public void add_KeyDown(_DEHREditorEvents_KeyDownEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_KeyDownDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes the first sink whose KeyDown delegate equals value. When that sink was the only one
    /// of any kind, the shared connection point is released too.
    /// </summary>
    public void remove_KeyDown(_DEHREditorEvents_KeyDownEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_KeyDownDelegate != null) &&
                        (oSink.m_KeyDownDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a Click handler. The sink joins the same shared list as every other event's
    /// sinks.
    /// </summary>
    public void add_Click(_DEHREditorEvents_ClickEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_ClickDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes the first sink matching on its Click delegate, then unadvises it with the cookie
    /// stored at subscription.
    /// </summary>
    public void remove_Click(_DEHREditorEvents_ClickEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_ClickDelegate != null) &&
                        (oSink.m_ClickDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a DblClick handler as a separate connection, independent of any Click
    /// subscription.
    /// </summary>
    public void add_DblClick(_DEHREditorEvents_DblClickEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_DblClickDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes one DblClick sink. Other sinks keep their connections, and the connection point
    /// survives unless this was the last sink.
    /// </summary>
    public void remove_DblClick(_DEHREditorEvents_DblClickEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_DblClickDelegate != null) &&
                        (oSink.m_DblClickDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a KeyUp handler through a new sink and cookie under the instance lock.
    /// </summary>
    public void add_KeyUp(_DEHREditorEvents_KeyUpEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_KeyUpDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes the first sink whose KeyUp delegate equals value. A null value matches nothing,
    /// because every stored KeyUp delegate is non-null and Equals(null) is false.
    /// </summary>
    public void remove_KeyUp(_DEHREditorEvents_KeyUpEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_KeyUpDelegate != null) &&
                        (oSink.m_KeyUpDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a MouseDown handler. Each call costs one Advise on the COM source.
    /// </summary>
    public void add_MouseDown(_DEHREditorEvents_MouseDownEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_MouseDownDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes one MouseDown sink in insertion order, with the same last-sink release as the other
    /// removes.
    /// </summary>
    public void remove_MouseDown(_DEHREditorEvents_MouseDownEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_MouseDownDelegate != null) &&
                        (oSink.m_MouseDownDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a MouseMove handler the same way as the other add methods.
    /// </summary>
    public void add_MouseMove(_DEHREditorEvents_MouseMoveEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_MouseMoveDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes the first sink whose MouseMove delegate equals value and unadvises it by its stored
    /// cookie.
    /// </summary>
    public void remove_MouseMove(_DEHREditorEvents_MouseMoveEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_MouseMoveDelegate != null) &&
                        (oSink.m_MouseMoveDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Subscribes a MouseUp handler. As with every add, the lock is released in finally even if
    /// Init or Advise throws.
    /// </summary>
    public void add_MouseUp(_DEHREditorEvents_MouseUpEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
                Init();
            _DEHREditorEvents_SinkHelper oSink =
                new _DEHREditorEvents_SinkHelper();
            int dwCookie = 0;
            m_ConnectionPoint.Advise(oSink, out dwCookie);
            oSink.m_dwCookie = dwCookie;
            oSink.m_MouseUpDelegate = value;
            m_aEventSinkHelpers.Add(oSink);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Removes one MouseUp sink. If it was the last sink of any kind, the list and connection point
    /// are cleared together.
    /// </summary>
    public void remove_MouseUp(_DEHREditorEvents_MouseUpEventHandler value)
    {
        Monitor.Enter(this);
        try
        {
            if (m_aEventSinkHelpers != null)
            {
                int nIndex = 0;
                int nCount = m_aEventSinkHelpers.Count;
                while (nIndex < nCount)
                {
                    _DEHREditorEvents_SinkHelper oSink =
                        (_DEHREditorEvents_SinkHelper)m_aEventSinkHelpers[nIndex];
                    if ((oSink.m_MouseUpDelegate != null) &&
                        (oSink.m_MouseUpDelegate.Equals(value)))
                    {
                        m_aEventSinkHelpers.RemoveAt(nIndex);
                        m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
                        if (nCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    nIndex = (nIndex + 1);
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }
    
    /// <summary>
    /// Stores the event source as a connection point container; no connection is made until the
    /// first add. The cast throws InvalidCastException if the object does not support that
    /// interface.
    /// </summary>
    public _DEHREditorEvents_EventProvider(object container)
    {
        m_ConnectionPointContainer =
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
    }
    
    /// <summary>
    /// Runs Finalize directly, then GC.SuppressFinalize tells the runtime not to call the finalizer
    /// again when the provider is collected.
    /// </summary>
    public void Dispose()
    {
        Finalize();
        GC.SuppressFinalize(this);
    }
}
}
