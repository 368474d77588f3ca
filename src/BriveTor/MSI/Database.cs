/*
 * Wraps a native Windows Installer database handle. The constructor opens a file through Module1
 * and keeps the handle in a SafeMsiHandle, which the other methods cast to UInt32 for the native
 * transform, commit and summary calls. Views and summary information objects are built from this
 * instance and reach the handle through Handle. A non-zero native status becomes a Win32Exception
 * carrying that code, apart from one case in GenerateTransform. Disposing commits pending changes
 * before the handle is released, so disposing after edits writes them to the file.
 */
using System;
using System.ComponentModel;

namespace BriveTor.MSI
{
    public class Database : IDisposable
    {
        /// <summary>
        /// The mode is cast to Int32 and handed to the native open call as a pointer-sized value.
        /// The two members prefixed with msi are aliases for ReadOnly and Transact.
        /// </summary>
        [Flags]
        public enum PersistModeEnum : Int32
        {
            ReadOnly = 0,
            Transact = 1,
            Direct = 2,
            Create = 3,
            CreateDirect = 4,
            PatchFile = 16,
            msiOpenDatabaseModeReadOnly = ReadOnly,
            msiOpenDatabaseModeTransact = Transact
        }

        /// <summary>
        /// AllErrors is the sum of the six condition bits 1 through 32 (1+2+4+8+16+32 = 63), so
        /// ViewTransform is not part of it. The upper-case members are aliases of the mixed-case
        /// ones.
        /// </summary>
        [Flags]
        public enum TransformErrorsEnum : Int32
        {
            AddExistingRow = 1,
            DelMissingRow = 2,
            AddExistingTable = 4,
            DelMissingTable = 8,
            UpdateMissingRow = 16,
            ChangeCodePage = 32,
            AllErrors = 63,
            ViewTransform = 256,
            NONE = 0,
            ADDEXISTINGROW = AddExistingRow,
            DELMISSINGROW = DelMissingRow,
            ADDEXISTINGTABLE = AddExistingTable,
            DELMISSINGTABLE = DelMissingTable,
            UPDATEMISSINGROW = UpdateMissingRow,
            CODEPAGE = ChangeCodePage
        }

        /// <summary>
        /// AllValidations is every bit from 1 to 2048 set: 4095 = 2^12 − 1.
        /// </summary>
        [Flags]
        public enum ValidationEnum : Int32
        {
            Language = 1,
            Product = 2,
            Platform = 4,
            MajorVersion = 8,
            MinorVersion = 16,
            UpdateVersion = 32,
            NewLessBaseVersion = 64,
            NewLessEqualBaseVersion = 128,
            NewEqualBaseVersion = 256,
            NewGreaterEqualBaseVersion = 512,
            NewGreaterBaseVersion = 1024,
            UpgradeCode = 2048,
            AllValidations = 4095,
            NONE = 0
        }

        private bool _disposed;
        /// <summary>
        /// Set by the constructor and cleared only on disposal; every native call casts it to its
        /// raw UInt32 value.
        /// </summary>
        private SafeMsiHandle _h;
        private String _backing_file;

        /// <summary>
        /// Opens the msi database at the path in the given mode
        /// </summary>
        public Database(String path, PersistModeEnum mode)
        {
            UInt32 h;
            // Zero is success; on any other status no handle is wrapped and the exception carries
            // the code and the path.
            UInt32 er = Module1.MsiOpenDatabaseW(path, new IntPtr((Int32)mode), out h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to open the msi database: " + path);
            }
            // The wrapper owns the handle, so releasing it calls MsiCloseHandle.
            _h = new SafeMsiHandle(h, true);
            _backing_file = path;
        }

        private void DisposeManaged()
        {
            if (!_disposed)
            {
                // close reads the handle to commit and close it, so it has to run before _h is
                // disposed and set to null.
                close();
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
            // Nothing is released when disposing is false.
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

        public View OpenView(String sql)
        {
            return new View(this, sql);
        }

        public String backing_file
        {
            get { return _backing_file; }
        }

        public SafeMsiHandle Handle
        {
            get { return _h; }
        }

        /// <summary>
        /// The database's summary information; update_count is how many properties may be changed
        /// </summary>
        public SummaryInfo GetSummaryInfo(UInt32 update_count)
        {
            return new SummaryInfo(this, update_count);
        }

        public unsafe bool GenerateTransform(Database base_msi, String output_path)
        {
            // A null output path stays null and is passed as a null pointer. Otherwise the path is
            // copied to native memory, which the finally block frees whether or not the call
            // throws.
            MarshalledString m_output_path = output_path == null ? null : new MarshalledString(output_path);
            UInt32 er;
            try
            {
                er = Module1.MsiDatabaseGenerateTransformW((UInt32)_h, (UInt32)base_msi._h, m_output_path == null ? null : m_output_path.c_str(), 0, 0);
            }
            finally
            {
                if (m_output_path != null)
                    m_output_path.Dispose();
            }
            // With no output path, status 232 returns false, zero returns true and any other
            // status throws. With a path, every non-zero status throws, so 232 with a path also
            // ends in an exception.
            if (output_path == null)
            {
                if (er == 232)
                    return false;
                else if (er != 0)
                    throw new Win32Exception((Int32)er, "Failed to generate an msi transmform to path: " + output_path);
                else
                    return true;
            }
            else if (er != 0)
                throw new Win32Exception((Int32)er, "Failed to generate an msi transmform to path: " + output_path);
            else
                return true;
        }

        public void ApplyTransform(String transform_path, TransformErrorsEnum errors_to_suppress)
        {
            UInt32 er = Module1.MsiDatabaseApplyTransformW((UInt32)_h, transform_path, (Int32)errors_to_suppress);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to apply the transform: " + transform_path);
            }
        }

        public void CreateTransformSummaryInfo(Database base_msi, String transform_path, TransformErrorsEnum errors_to_suppress, ValidationEnum validation)
        {
            UInt32 er = Module1.MsiCreateTransformSummaryInfoW((UInt32)_h, (UInt32)base_msi._h, transform_path, (Int32)errors_to_suppress, (Int32)validation);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to create the summary information of the transform: " + transform_path);
            }
        }

        public void Commit()
        {
            UInt32 er = Module1.MsiDatabaseCommit((UInt32)_h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to commit the database");
            }
        }

        /// <summary>
        /// Commits and closes only while the handle is open, so a second call does nothing. A
        /// failed commit throws before Close and leaves the handle open.
        /// </summary>
        private void close()
        {
            if (!_h.IsClosed)
            {
                UInt32 er = Module1.MsiDatabaseCommit((UInt32)_h);
                if (er != 0)
                {
                    throw new Win32Exception((Int32)er, "Failed to commit an msi database");
                }
                _h.Close();
            }
        }
    }
}
