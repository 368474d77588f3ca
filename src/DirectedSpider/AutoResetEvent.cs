/*
 * Pairs an auto-resetting wait handle with a settable Data value of type T, so a thread signalling
 * the event can leave a payload for the waiter it releases.
 */
namespace DirectedSpider
{
    using System.Security.Permissions;
    using System.Threading;

    [HostProtection(SecurityAction.LinkDemand, Synchronization = true, ExternalThreading = true)]
    public class AutoResetEvent<T> : EventWaitHandle
    {
        public AutoResetEvent(bool initialState, T data)
            : base(initialState, EventResetMode.AutoReset)
        {
            Data = data;
        }

        public AutoResetEvent(bool initialState)
            : this(initialState, default(T))
        {
        }

        public T Data { get; set; }
    }
}
