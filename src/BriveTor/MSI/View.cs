/*
 * Wraps a native MSI view handle and executes it, optionally with a Record of parameter values. A
 * failed execution puts the SQL text and the record's ToString output into the exception message.
 * Disposing releases the handle and clears it.
 */
using System;
using System.ComponentModel;

namespace BriveTor.MSI
{
    public partial class View : IDisposable
    {
        public enum ColumnInfoEnum : Int32
        {
            Names = 0,
            Types = 1
        }

        private String _sql;
        private SafeMsiHandle _h;
        private bool _disposed;

        private void DisposeManaged()
        {
            if (!_disposed)
            {
                if (_h != null)
                {
                    _h.Dispose();
                    _h = null;
                }
                _disposed = true;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public SafeMsiHandle Handle
        {
            get { return _h; }
        }

        public void Execute(Record record)
        {
            // A null record is passed as handle 0, meaning no parameters. Otherwise the record
            // converts to its raw handle value.
            UInt32 er = Module1.MsiViewExecute((UInt32)_h, record == null ? 0u : (UInt32)record);
            if (er != 0)
            {
                // record.ToString reads the native record again, so the message shows the values
                // as they were passed.
                throw new Win32Exception((Int32)er, "Failed to execute the view: " + _sql + Environment.NewLine + "with parameters: " + (record == null ? "<null>" : record.ToString()));
            }
        }

        public void Execute()
        {
            Execute(null);
        }
    }
}
