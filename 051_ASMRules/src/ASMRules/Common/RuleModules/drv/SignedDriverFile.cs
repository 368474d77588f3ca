#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    /// <summary>
    /// A kernel driver (.sys) that an application installs with an Authenticode signature.
    /// </summary>
    public class SignedDriverFile : View<SignedDriverFile>
    {
        #region members

        public int? _application_id = null;
        public string _filename;
        public string _target_path;
        public bool _signed;
        #endregion	

        #region marshalling

        protected static SignedDriverFile ObjectFactory(object[] aValues)
        {
            SignedDriverFile obj = new SignedDriverFile();
        
            int idx = 0;
        
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._signed = aValues[++idx] != DBNull.Value && (bool)aValues[idx];
        
            return obj;
        }

        protected static void BindParams(Transaction aTran)
        {
        }

        #endregion				

        #region validation

        protected override void Marshal(Transaction aTran)
        {
        }

        protected override void Unmarshal(Transaction aTran)
        {
        }

        #endregion

        #region private methods
        private static SignedDriverFile[] Retrieve(Transaction tran, ReportDataGenerator caller, string app_ids, string file_filter)
        {
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.driver_files.sql");
            strSQL = strSQL.Replace("{APP_IDS}", app_ids);
            strSQL = strSQL.Replace("{DRIVER_CLAUSE}", "AND (" + UnsignedDriverFile.DriverFilter(UnsignedDriverFile.DRIVER_TYPE.DRIVERS) + ")");
            strSQL = strSQL.Replace("{FILE_CLAUSE}", "AND (" + file_filter + ")");

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            return SignedDriverFile.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion

        #region public methods
        public static SignedDriverFile[] RetrieveSignedDriverFiles(Transaction tran, ReportDataGenerator caller)
        {
            return Retrieve(tran, caller, caller.ApplicationIDs, "af.[authenticode_signed] = 1");
        }

        /// <summary>
        /// Whether the kernel drivers among the package's files that the application installs are all signed.
        /// </summary>
        public static bool IsPackageWithOnlySignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names)
        {
            SignedDriverFile[] files = Retrieve(tran, caller, application_id.ToString(), UnsignedDriverFile.FileNamesFilter(file_names));
            if (files == null || files.Length == 0)
                return false;
            foreach (SignedDriverFile file in files)
            {
                if (!file._signed)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
