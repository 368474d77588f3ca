#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    /// <summary>
    /// A driver file of the kind DRIVER_TYPE names that an application installs without an Authenticode signature.
    /// </summary>
    public class UnsignedDriverFile : View<UnsignedDriverFile>
    {
        public enum DRIVER_TYPE
        {
            DRIVERS,        // kernel drivers (.sys)
            DRIVER_16BIT,   // 16 bit and virtual device drivers (.drv, .386, .vxd)
            x64,            // 64 bit kernel drivers
            _32_BIT         // 32 bit drivers (.sys, .drv, .vxd)
        }

        #region members

        public int? _application_id = null;
        public string _filename;
        public string _target_path;
        public bool _signed;
        #endregion	

        #region marshalling

        protected static UnsignedDriverFile ObjectFactory(object[] aValues)
        {
            UnsignedDriverFile obj = new UnsignedDriverFile();
        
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

        #region internal methods
        // the condition on msi_file mf, asm_fileinfo af and asm_pe_header ph that picks the drivers of the type
        internal static string DriverFilter(DRIVER_TYPE type)
        {
            switch (type)
            {
                case DRIVER_TYPE.DRIVER_16BIT:
                    return "(af.[ne_file] = 1 AND LOWER(mf.[long_filename]) LIKE '%.drv') OR LOWER(mf.[long_filename]) LIKE '%.386' OR LOWER(mf.[long_filename]) LIKE '%.vxd'";
                case DRIVER_TYPE.x64:
                    return "LOWER(mf.[long_filename]) LIKE '%.sys' AND ph.[is64] = 1";
                case DRIVER_TYPE._32_BIT:
                    return "(LOWER(mf.[long_filename]) LIKE '%.sys' OR LOWER(mf.[long_filename]) LIKE '%.drv' OR LOWER(mf.[long_filename]) LIKE '%.vxd') AND ISNULL(ph.[is64], 0) = 0";
                default:
                    return "LOWER(mf.[long_filename]) LIKE '%.sys'";
            }
        }

        // the named files of the applications that are drivers of the type, signed or not
        internal static string FileNamesFilter(List<string> file_names)
        {
            List<string> quoted = new List<string>();
            foreach (string file_name in file_names)
                quoted.Add("'" + file_name.ToLower().Replace("'", "''") + "'");
            return "LOWER(mf.[long_filename]) IN (" + string.Join(",", quoted.ToArray()) + ")";
        }

        private static UnsignedDriverFile[] Retrieve(Transaction tran, ReportDataGenerator caller, string app_ids, string driver_filter, string file_filter)
        {
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.driver_files.sql");
            strSQL = strSQL.Replace("{APP_IDS}", app_ids);
            strSQL = strSQL.Replace("{DRIVER_CLAUSE}", "AND (" + driver_filter + ")");
            strSQL = strSQL.Replace("{FILE_CLAUSE}", "AND (" + file_filter + ")");

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            return UnsignedDriverFile.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion

        #region public methods
        public static UnsignedDriverFile[] RetrieveUnsignedDriverFiles(Transaction tran, ReportDataGenerator caller, DRIVER_TYPE type)
        {
            return Retrieve(tran, caller, caller.ApplicationIDs, DriverFilter(type), "af.[authenticode_signed] = 0");
        }

        /// <summary>
        /// Whether the drivers of the type among the package's files (its SourceDisksFiles and CopyFiles) that the
        /// application installs are all unsigned.
        /// </summary>
        public static bool IsPackageWithOnlyUnsignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names, DRIVER_TYPE type)
        {
            UnsignedDriverFile[] files = Retrieve(tran, caller, application_id.ToString(), DriverFilter(type), FileNamesFilter(file_names));
            if (files == null || files.Length == 0)
                return false;
            foreach (UnsignedDriverFile file in files)
            {
                if (file._signed)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
