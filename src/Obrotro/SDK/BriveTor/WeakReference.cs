/*
 * Typed weak reference without resurrection tracking; Target casts the weakly held object to T.
 */
using System;

namespace Obrotro.SDK.BriveTor
{
    internal class WeakReference<T> : WeakReference
    {
        public WeakReference(T tracked)
            : base(tracked, false)
        {
        }

        public new T Target
        {
            get { return (T) base.Target; }
        }
    }
}
