#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The driver files the applications install that carry no Authenticode signature, of one kind of driver.
    /// </summary>
    public class UnsignedDriverFile : View<UnsignedDriverFile>
    {
        /// <summary>
        /// The kind of driver (the .sql selects on its value).
        /// </summary>
        public enum DRIVER_TYPE
        {
            DRIVERS = 0,        // kernel-mode drivers (.sys)
            _32_BIT = 1,        // 32-bit drivers (.sys, .drv, .vxd)
            x64 = 2,            // 64-bit drivers (.sys)
            DRIVER_16BIT = 3,   // 16-bit drivers (.drv, .vxd)
        }

        #region members

        public int? _application_id = null;
        public string _long_filename;
        public string _target_path;
        public string _version;
        public long? _version_number = null;

        #endregion

        #region marshalling

        protected static UnsignedDriverFile ObjectFactory(object[] aValues)
        {
            UnsignedDriverFile obj = new UnsignedDriverFile();

            int idx = 0;

            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version_number = aValues[++idx] == DBNull.Value ? null : (long?)((long)aValues[idx]);

            return obj;
        }

        protected static void BindParams(Transaction aTran)
        {
        }

        protected override void Marshal(Transaction aTran)
        {
        }

        protected override void Unmarshal(Transaction aTran)
        {
        }

        #endregion

        #region public methods

        public static UnsignedDriverFile[] RetrieveUnsignedDriverFiles(Transaction tran, ReportDataGenerator caller, DRIVER_TYPE type)
        {
            UnsignedDriverFile[] files;
            lock (typeof(UnsignedDriverFile))
            {
                // the driver rules of a run share the files of each kind
                string key = typeof(UnsignedDriverFile[]).FullName + "." + type;
                if (caller.TryGetCachedData(key, out files))
                    return files;

                tran.CreateCommand();

                string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.UnsignedDriverFile.sql");
                strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                strSQL = strSQL.Replace("{DRIVER_TYPE}", ((int)type).ToString());
                tran.Cmd.CommandText = strSQL;
                tran.Cmd.CommandType = CommandType.Text;

                files = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                caller.CacheData(key, files);
                return files;
            }
        }

        /// <summary>
        /// Whether every one of the files (the files of a driver package) that the application installs is an unsigned driver of the kind.
        /// </summary>
        public static bool IsPackageWithOnlyUnsignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names, DRIVER_TYPE type)
        {
            UnsignedDriverFile[] files = RetrieveUnsignedDriverFiles(tran, caller, type);
            if (files == null)
                return false;

            Dictionary<string, bool> unsigned = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (UnsignedDriverFile file in files)
            {
                if (file._application_id == application_id && file._long_filename != null)
                    unsigned[file._long_filename] = true;
            }

            bool found = false;
            foreach (string file_name in file_names)
            {
                if (!unsigned.ContainsKey(file_name))
                    return false;
                found = true;
            }
            return found;
        }

        #endregion
    }
}
