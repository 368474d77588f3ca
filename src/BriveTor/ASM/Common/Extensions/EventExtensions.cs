using System;
using System.ComponentModel;

namespace BriveTor.ASM.Common.Extensions
{
    public static class EventExtensions
    {
        /// <summary>
        /// A null delegate does nothing. Each handler must accept (sender, e).
        /// </summary>
        public static void Raise<T>(this MulticastDelegate multicastDelegate, object sender, T e)
        {
            if (multicastDelegate != null)
            {
                // must iterate for multiple subscribers
                Delegate[] delegates = multicastDelegate.GetInvocationList();

                // Handlers run in list order; an exception from one stops the rest.
                foreach (Delegate eventDelegate in delegates)
                {
                    // Hook into the target's "Invoke" so we can marshal the event call to the thread that owns it.
                    ISynchronizeInvoke hookMethod = eventDelegate.Target as ISynchronizeInvoke;
                    if (null != hookMethod && hookMethod.InvokeRequired)
                    {
                        // Invoke blocks until the owning thread has run the handler.
                        hookMethod.Invoke(eventDelegate, new object[] { sender, e });
                    }
                    else
                    {
                        eventDelegate.DynamicInvoke(new object[] { sender, e });
                    }
                }
            }
        }
    }
}
