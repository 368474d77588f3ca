/*
 * Wraps a Windows handle so the SafeHandle machinery closes it with kernel32 CloseHandle. Handles
 * of zero or -1 count as invalid and are never passed to ReleaseHandle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace BriveTor.ASM.Common
{
    internal class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The parameterless form lets P/Invoke marshalling create the wrapper and fill in the
        /// handle.
        /// </summary>
        private SafeTokenHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Passing true marks the handle as owned, so the wrapper closes it when disposed or
        /// finalized.
        /// </summary>
        internal SafeTokenHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool CloseHandle(IntPtr handle);

        protected override bool ReleaseHandle()
        {
            return CloseHandle(handle);
        }
    }
}
