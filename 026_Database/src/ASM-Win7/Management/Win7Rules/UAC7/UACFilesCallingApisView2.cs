using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Mischel.CabDotNet;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win7Logo.UAC7
{
    class UACFilesCallingApisView2 : View<UACFilesCallingApisView2>
    {
        // PROPERTIES
        public int? _application_id = null;
        public string _file_key = null;
        public string _long_filename = null;
        public string _component = null;
        public string _target_path = null;
        public string _version = null;
        public long? _version_number = null;
        public string _fname = null;
        public string _internal_manifest = null;
        public string _description = null;
        public string _internal = null;
        public string _product_name = null;
        public string _original_name = null;
        public int? _external_manifest_fileinfo_id = null;
        public Byte[] _external_manifest_binary = null;
        public Byte[] _external_manifest_large_binary = null;
        //-------------------------------------


        // METHODS
        public UACFilesCallingApisView2() { }
        protected static UACFilesCallingApisView2 ObjectFactory(object[] aValues)
        {
            UACFilesCallingApisView2 aRow = new UACFilesCallingApisView2();

            int col_iter = 0;
            aRow._application_id = (aValues[col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null);
            aRow._file_key = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._component = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._long_filename = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._target_path = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._version = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._version_number = (aValues[++col_iter] != DBNull.Value ? ((long?)aValues[col_iter]) : null);
            aRow._fname = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._internal_manifest = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._description = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._internal = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._product_name = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._original_name = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._external_manifest_fileinfo_id = (aValues[++col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null);
            aRow._external_manifest_binary = (aValues[++col_iter] != DBNull.Value ? ((Byte[])aValues[col_iter]) : null);
            aRow._external_manifest_large_binary = (aValues[++col_iter] != DBNull.Value ? ((Byte[])aValues[col_iter]) : null);

            return aRow;
        }
        protected static void BindParams(Transaction aTran) { }
        protected override void Marshal(Transaction aTran) { }
        protected override void Unmarshal(Transaction aTran) { }

        public static UACFilesCallingApisView2[] RetrieveUACFiles(Transaction tran, ReportDataGenerator caller, string[] apis)
        {
            tran.CreateCommand();

            System.Text.StringBuilder api_calls = new StringBuilder(100);
            for (int i = 0; i < apis.Length; i++)
            {
                api_calls.Append("'" + apis[i] + "',");
                api_calls.Append("'" + apis[i] + "W',");
                if (i == apis.Length - 1)
                {
                    api_calls.Append("'" + apis[i] + "A'");
                }
                else
                {
                    api_calls.Append("'" + apis[i] + "A',");
                }
            }

            string[] apis2 = new string[] { "RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice" };
            System.Text.StringBuilder api_calls2 = new StringBuilder(100);
            for (int i = 0; i < apis2.Length; i++)
            {
                api_calls2.Append("'" + apis2[i] + "',");
                api_calls2.Append("'" + apis2[i] + "W',");
                if (i == apis2.Length - 1)
                {
                    api_calls2.Append("'" + apis2[i] + "A'");
                }
                else
                {
                    api_calls2.Append("'" + apis2[i] + "A',");
                }
            }

            string sqlexpr = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win7.UAC.W7_UAC_015b.sql");
            sqlexpr = sqlexpr.Replace("{APP_IDS}", caller.ApplicationIDs);
            sqlexpr = sqlexpr.Replace("{API_CALLS}", api_calls.ToString());
            sqlexpr = sqlexpr.Replace("{API_CALLS2}", api_calls2.ToString());

            tran.Cmd.CommandText = sqlexpr;
            tran.Cmd.CommandType = System.Data.CommandType.Text;

            return UACFilesCallingApisView2.AsynchExecuteAndConstructArray(
                tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null
                );
        }
    }
}
