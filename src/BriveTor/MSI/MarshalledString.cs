/*
 * Copies a managed string into native BSTR memory with Marshal.StringToBSTR and frees it with
 * Marshal.FreeBSTR when disposed or finalized. c_str hands out the raw pointer, which is valid
 * only until disposal. Database.GenerateTransform builds one around a native call and disposes it
 * in a finally block.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace BriveTor.MSI
{
    /// <summary>
    /// A helper class for marshalling a string to an unmanaged native BSTR string
    /// and then freeing the resulting memory afterward.
    /// </summary>
    public class MarshalledString : IDisposable
    {
        private IntPtr _ptr;
        private int _size;
        private bool _disposed;

        public MarshalledString(string str)
        {
            _disposed = false;
            // A null string is replaced by the empty string, so a BSTR is still allocated and
            // GetLength reports 0.
            if (str == null)
                str = "";

            _ptr = Marshal.StringToBSTR(str);
            _size = str.Length;
        }

        private void DisposeCore()
        {
            if (!_disposed)
            {
                FinalizeCore();
                _disposed = true;
            }
        }

        /// <summary>
        /// Both the dispose path and the finalizer path pass through this _disposed guard, so the
        /// memory is freed at most once.
        /// </summary>
        private void FinalizeCore()
        {
            if (!_disposed)
            {
                cleanup();
                _disposed = true;
            }
        }

        public unsafe char* c_str()
        {
            return (char*)_ptr.ToPointer();
        }

        public int GetLength()
        {
            return _size;
        }

        private unsafe void cleanup()
        {
            if (_ptr.ToPointer() != null)
            {
                Marshal.FreeBSTR(_ptr);
            }
            // Zeroing the pointer makes c_str return a null pointer after disposal.
            _ptr = IntPtr.Zero;
            _size = 0;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeCore();
            }
            else
            {
                FinalizeCore();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~MarshalledString()
        {
            Dispose(false);
        }
    }
}
