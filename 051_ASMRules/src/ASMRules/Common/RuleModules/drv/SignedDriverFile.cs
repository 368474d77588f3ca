#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The kernel-mode driver files (.sys) the applications install that carry an Authenticode signature.
    /// </summary>
    public class SignedDriverFile : View<SignedDriverFile>
    {
        #region members

        public int? _application_id = null;
        public string _long_filename;
        public string _target_path;
        public string _version;
        public long? _version_number = null;

        #endregion

        #region marshalling

        protected static SignedDriverFile ObjectFactory(object[] aValues)
        {
            SignedDriverFile obj = new SignedDriverFile();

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

        public static SignedDriverFile[] RetrieveSignedDriverFiles(Transaction tran, ReportDataGenerator caller)
        {
            SignedDriverFile[] files;
            lock (typeof(SignedDriverFile))
            {
                // the driver rules of a run share the files
                string key = typeof(SignedDriverFile[]).FullName;
                if (caller.TryGetCachedData(key, out files))
                    return files;

                tran.CreateCommand();

                string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.SignedDriverFile.sql");
                strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = strSQL;
                tran.Cmd.CommandType = CommandType.Text;

                files = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                caller.CacheData(key, files);
                return files;
            }
        }

        /// <summary>
        /// Whether every one of the files (the files of a driver package) that the application installs is a signed driver.
        /// </summary>
        public static bool IsPackageWithOnlySignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names)
        {
            SignedDriverFile[] files = RetrieveSignedDriverFiles(tran, caller);
            if (files == null)
                return false;

            Dictionary<string, bool> signed = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (SignedDriverFile file in files)
            {
                if (file._application_id == application_id && file._long_filename != null)
                    signed[file._long_filename] = true;
            }

            bool found = false;
            foreach (string file_name in file_names)
            {
                if (!signed.ContainsKey(file_name))
                    return false;
                found = true;
            }
            return found;
        }

        #endregion
    }
}
