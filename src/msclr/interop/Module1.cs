/*
 * Provides native-memory holders built on context_node_base, plus a marshal_context that disposes
 * every IDisposable in its list. UnicodeStringBuffer copies a managed string into HGlobal memory
 * as UTF-16, stores the pointer through the caller's char**, and frees that memory on Dispose or
 * finalization. NativePointerHolder passes its pointer to Module1.ajw on both its dispose and
 * finalize paths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Entries that are not IDisposable stay in the list but are skipped at cleanup. Disposal
        /// follows list order.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void System_CleanUpMeth()
        {
            foreach (object o in _clean_up_list)
            {
                IDisposable d = o as IDisposable;
                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                System_CleanUpMeth();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class NativePointerHolder : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void System_CleanUpMeth()
        {
            Module1.ajw(_ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                Module1.ajw(_ptr);
            }
            else
            {
                System_CleanUpMeth();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NativePointerHolder()
        {
            Dispose(false);
        }
    }

    internal class UnicodeStringBuffer : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// The caller's pointer refers to memory this object frees on disposal, so the caller must
        /// not use it afterwards. A null string gives IntPtr.Zero, so the caller gets a null
        /// pointer and Release frees nothing.
        /// </summary>
        public unsafe UnicodeStringBuffer(char** _to_object, string _from_object)
        {
            IntPtr ptr = Marshal.StringToHGlobalUni(_from_object);
            _ip = ptr;
            *_to_object = (char*)_ip.ToPointer();
        }

        private void Release()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            Release();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~UnicodeStringBuffer()
        {
            Dispose(false);
        }
    }
}
