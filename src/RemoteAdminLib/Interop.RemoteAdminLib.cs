#pragma warning disable CS0108,CS0114
namespace RemoteAdminLib
{
    /// <summary>
    /// Class that sinks COM connection point events (for use by the EventProvider).
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IProcessMonitorEvents_SinkHelper : _IProcessMonitorEvents
    {
        /// <summary>
        /// Cookie slot for this sink, zero until assigned; IConnectionPoint.Advise hands back a
        /// cookie of this kind and Unadvise needs the same value to detach the sink.
        /// </summary>
        public int m_dwCookie = 0;
        
        /// <summary>
        /// Internal, so only code in this assembly can create a helper; the assignment repeats the
        /// field initializer and leaves the cookie at zero.
        /// </summary>
        internal _IProcessMonitorEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// Class for managing the _IProcessMonitorEvents connection point.
    /// </summary>
    internal sealed partial class _IProcessMonitorEvents_EventProvider : global::RemoteAdminLib._IProcessMonitorEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Set only by the constructor; Init calls through it, so the constructor must have run
        /// with a usable container first.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Untyped list meant for sink helper instances; it stays null until Init creates it.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until Init stores the connection point that FindConnectionPoint returns.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The sixteen bytes form the event interface id; Guid(byte[]) accepts only an array of
            // exactly sixteen bytes.
            global::System.Guid m_ctg = new global::System.Guid(new byte[] {183, 154, 120, 186, 31, 203, 142, 75, 160, 43, 97, 151, 52, 150, 177, 217});
            // The ComTypes signature returns void, so a failing HRESULT, for example when the
            // container has no point for this id, surfaces as an exception and the fields below
            // stay unset.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref m_ctg, out pCP);
            // The cast is redundant because pCP already has the IConnectionPoint type; it only
            // stores the result.
            this.m_ConnectionPoint = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // Created after the lookup, so if FindConnectionPoint throws, the list also stays
            // null.
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The cast throws if pContainer does not support IConnectionPointContainer, but a null
        /// argument passes through; the constructor does not call Init, so the connection point
        /// stays null until Init runs.
        /// </summary>
        public _IProcessMonitorEvents_EventProvider(object pContainer)
        {
            this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// Runs the finalizer logic directly, then SuppressFinalize stops the garbage collector
        /// from running it a second time for this object.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Class that sinks COM connection point events (for use by the EventProvider).
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IRemoteAdministrationEvents_SinkHelper : _IRemoteAdministrationEvents
    {
        /// <summary>
        /// Cookie slot for this sink, zero until assigned; Unadvise needs the value that Advise
        /// returned for this helper.
        /// </summary>
        public int m_dwCookie = 0;
        
        /// <summary>
        /// Internal constructor; it leaves the cookie at zero, the same value as the field
        /// initializer.
        /// </summary>
        internal _IRemoteAdministrationEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// Class for managing the _IRemoteAdministrationEvents connection point.
    /// </summary>
    internal sealed partial class _IRemoteAdministrationEvents_EventProvider : global::RemoteAdminLib._IRemoteAdministrationEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Set only by the constructor; Init depends on it.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Null until Init creates it.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lookup sequence as the process monitor provider, but keyed by a different interface
        /// id.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The byte array must hold exactly sixteen bytes for the Guid constructor.
            global::System.Guid m_ctg = new global::System.Guid(new byte[] {148, 219, 143, 11, 81, 213, 14, 67, 150, 112, 49, 202, 46, 168, 89, 152});
            // A failed lookup throws here, leaving both m_ConnectionPoint and m_aEventSinkHelpers
            // null.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref m_ctg, out pCP);
            this.m_ConnectionPoint = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Throws on a container that does not support IConnectionPointContainer, accepts null, and
        /// does not call Init.
        /// </summary>
        public _IRemoteAdministrationEvents_EventProvider(object pContainer)
        {
            this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// Calls the finalizer logic once, then suppresses the later finalizer run.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// ComImport marks this as a COM interface identified by the Guid attribute, and calls through
    /// it are dispatched by that id and by the vtable order of the members below.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibType((short)4288)]
    [global::System.Runtime.InteropServices.Guid("8D80AD89-DD57-48AB-B0B2-C9EB328F8066")]
    public interface IProcessMonitor
    {
        /// <summary>
        /// Returns the exit code as an unsigned 32-bit value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(1)]
        uint GetExitCode();
        
        /// <summary>
        /// The handle travels as a 64-bit unsigned value, wide enough for a pointer-sized handle on
        /// either bitness.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        void SetHandle([global::System.Runtime.InteropServices.In()] ulong handle);
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        void SetJobHandle([global::System.Runtime.InteropServices.In()] ulong handle);
        
        /// <summary>
        /// Passes four handles in one call, each as a 64-bit unsigned value in the declared order;
        /// swapping two arguments would not be caught, because all four share one type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(5)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        void SetHandles([global::System.Runtime.InteropServices.In()] ulong process_handle, [global::System.Runtime.InteropServices.In()] ulong job_handle, [global::System.Runtime.InteropServices.In()] ulong RTA_process_handle, [global::System.Runtime.InteropServices.In()] ulong RTA_terminate_event_handle);
        
        /// <summary>
        /// The caller's max_bytes is passed through unchanged; the return type is an untyped
        /// System.Array, so callers must cast to the element type they expect.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(6)]
        global::System.Array GetStdOutput([global::System.Runtime.InteropServices.In()] uint max_bytes);
        
        /// <summary>
        /// The string is marshaled as a BSTR on the way in.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(7)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        void SetOutputRedirectFile([global::System.Runtime.InteropServices.In()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string output_file);
    }
    
    /// <summary>
    /// Coclass that the runtime creates and binds to the COM object, and it also exposes the event
    /// interface named in ComSourceInterfaces; that attribute's string separates names with a null
    /// character and ends the list with a double null.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibType((short)2)]
    [global::System.Runtime.InteropServices.Guid("18A319E5-6D78-4466-8EAD-CE0E7DBD5860")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("RemoteAdminLib._IProcessMonitorEvents\0\0")]
    [global::System.Runtime.InteropServices.ClassInterface((short)0)]
    public class ProcessMonitorClass : global::RemoteAdminLib.IProcessMonitor, global::RemoteAdminLib.ProcessMonitor, global::RemoteAdminLib._IProcessMonitorEvents_Event
    {
        /// <summary>
        /// Each extern member has the same DispId as the matching IProcessMonitor member, so calls
        /// made through the class reach the same COM method as calls made through the interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(1)]
        public virtual extern uint GetExitCode();
        
        /// <summary>
        /// Virtual and extern: the body is supplied by the runtime's COM call path, not by managed
        /// code.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        public virtual extern void SetHandle([global::System.Runtime.InteropServices.In()] ulong handle);
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        public virtual extern void SetJobHandle([global::System.Runtime.InteropServices.In()] ulong handle);
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(5)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        public virtual extern void SetHandles([global::System.Runtime.InteropServices.In()] ulong process_handle, [global::System.Runtime.InteropServices.In()] ulong job_handle, [global::System.Runtime.InteropServices.In()] ulong RTA_process_handle, [global::System.Runtime.InteropServices.In()] ulong RTA_terminate_event_handle);
        
        /// <summary>
        /// Like the interface method, it returns an untyped array that callers must cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(6)]
        public virtual extern global::System.Array GetStdOutput([global::System.Runtime.InteropServices.In()] uint max_bytes);
        
        /// <summary>
        /// Marshals output_file as a BSTR, the same way as the interface declaration.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(7)]
        [global::System.Runtime.InteropServices.TypeLibFunc((short)65)]
        public virtual extern void SetOutputRedirectFile([global::System.Runtime.InteropServices.In()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string output_file);
    }
}
#pragma warning restore CS0108,CS0114
