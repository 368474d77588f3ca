#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The driver files the applications install (SignedDriverFile, UnsignedDriverFile): filename, target path and version.
    /// </summary>
    public abstract class DriverFileView<T> : DriverView<T> where T : DriverFileView<T>, new()
    {
        #region members

        public int? _application_id = null;
        public string _long_filename;
        public string _target_path;
        public string _version;
        public long? _version_number = null;

        #endregion

        #region marshalling

        // the row of the query (each view's ObjectFactory)
        protected static T ReadRow(object[] aValues)
        {
            T obj = new T();

            int idx = 0;

            // Every file view's query must return these five columns in this order:
            // application_id, long_filename, target_path, version, version_number. The unboxing
            // casts need an int for the first column and a bigint for the last.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version_number = aValues[++idx] == DBNull.Value ? null : (long?)((long)aValues[idx]);

            return obj;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Whether every one of the files (the files of a driver package) that the application installs is one of the files.
        /// </summary>
        protected static bool IsPackageWithOnly(T[] files, int application_id, List<string> file_names)
        {
            // With no rows there is nothing to match, so the answer is false.
            if (files == null)
                return false;

            // Names are compared ignoring case, so "Foo.SYS" matches "foo.sys". A file listed
            // twice takes one entry.
            Dictionary<string, bool> listed = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (T file in files)
            {
                if (file._application_id == application_id && file._long_filename != null)
                    listed[file._long_filename] = true;
            }

            // found stays false for an empty file_names, so an empty list gives false rather than
            // true.
            bool found = false;
            foreach (string file_name in file_names)
            {
                if (!listed.ContainsKey(file_name))
                    return false;
                found = true;
            }
            return found;
        }

        #endregion
    }
}
