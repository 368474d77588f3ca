#pragma warning disable CS0108,CS0114
namespace RemoteAdminLib
{
    /// <summary>
    /// The RemoteAdmin agent's process monitor events (the source interface its connection point advises).
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("BA789AB7-CB1F-4B8E-A02B-61973496B1D9")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IProcessMonitorEvents
    {
    }

    /// <summary>
    /// The events of a process monitor, as .NET sees its connection point.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(global::RemoteAdminLib._IProcessMonitorEvents), typeof(global::RemoteAdminLib._IProcessMonitorEvents_EventProvider))]
    public interface _IProcessMonitorEvents_Event
    {
    }

    /// <summary>
    /// The agent's process monitor coclass: a process (or job) it started, and its events.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("8D80AD89-DD57-48AB-B0B2-C9EB328F8066")]
    [global::System.Runtime.InteropServices.CoClass(typeof(global::RemoteAdminLib.ProcessMonitorClass))]
    public interface ProcessMonitor : global::RemoteAdminLib.IProcessMonitor, global::RemoteAdminLib._IProcessMonitorEvents_Event
    {
    }

    /// <summary>
    /// The RemoteAdmin agent's administration events (the source interface its connection point advises).
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("0B8FDB94-D551-430E-9670-31CA2EA85998")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IRemoteAdministrationEvents
    {
    }

    /// <summary>
    /// The agent's administration events, as .NET sees its connection point.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(global::RemoteAdminLib._IRemoteAdministrationEvents), typeof(global::RemoteAdminLib._IRemoteAdministrationEvents_EventProvider))]
    public interface _IRemoteAdministrationEvents_Event
    {
    }

    internal sealed partial class _IProcessMonitorEvents_EventProvider
    {
        // unadvises the sinks and releases the connection point
        public void Finalize()
        {
            // The monitor on this object is held for the whole teardown, and the finally releases
            // it even if Unadvise or ReleaseComObject throws.
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    // Each sink is unadvised with the cookie it got when it was advised. This has
                    // to happen before the connection point is released, because Unadvise is
                    // called through that point.
                    foreach (_IProcessMonitorEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    // Clearing both fields makes a second call do nothing, since the null check
                    // above then fails.
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class _IRemoteAdministrationEvents_EventProvider
    {
        // unadvises the sinks and releases the connection point
        public void Finalize()
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    // The same teardown as the process monitor provider: sinks are unadvised by
                    // cookie before the connection point is released.
                    foreach (_IRemoteAdministrationEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
    }
}
#pragma warning restore CS0108,CS0114
