/*
 * Wraps an MSI handle in a SafeHandle whose release calls MsiCloseHandle, and converts it back to
 * the UInt32 form that the native MSI calls take. Zero and minus one count as invalid.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace BriveTor.MSI
{
    public class SafeMsiHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeMsiHandle(
            IntPtr handle,
            bool owns
            )
            : base(owns)
        {
            bool success = false;
            try
            {
                this.SetHandle(handle);
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose();
                }
            }
        }

        // This form is for the imported function definitions, which specify that
        // they return UInt32, rather than IntPtr.
        public SafeMsiHandle(
            UInt32 handle,
            bool owns
            )
            : base(owns)
        {
            bool success = false;

            try
            {
                // The UInt32 is reinterpreted as Int32 before widening, so values above
                // Int32.MaxValue become negative. For example, 0xFFFFFFFF becomes -1, which counts
                // as invalid.
                IntPtr ptr = new IntPtr((Int32)handle);
                this.SetHandle(ptr);
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose();
                }
            }
        }

        public SafeMsiHandle()
            : base(true)
        {
        }

        /// <summary>
        /// The status from MsiCloseHandle is ignored, and release always reports success.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            Module1.MsiCloseHandle((UInt32)this);

            return true;
        }

        public static implicit operator UInt32(SafeMsiHandle v)
        {
            // Reverses the UInt32 constructor: ToInt32 and then a cast back to UInt32.
            return (UInt32)(v.handle.ToInt32());
        }
    }
}
