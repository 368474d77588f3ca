using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// Pins an object (an array, or a boxed value) in memory for as long as native code holds its address
    /// </summary>
    public class PinnedObject : IDisposable
    {
        private GCHandle _handle;

        public PinnedObject(object obj)
        {
            _handle = GCHandle.Alloc(obj, GCHandleType.Pinned);
        }

        public IntPtr Address
        {
            // Valid only until Dispose; after that the GC may move the object.
            get { return _handle.AddrOfPinnedObject(); }
        }

        public void Dispose()
        {
            // This check makes a second Dispose call do nothing.
            if (_handle.IsAllocated)
                _handle.Free();
        }
    }
}
