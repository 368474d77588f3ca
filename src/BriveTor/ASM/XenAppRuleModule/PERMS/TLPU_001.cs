/*
 * Reports, per application, files that the embedded query finds calling any of a fixed set of
 * Windows API functions. ProcessApplications passes fourteen function names to
 * UACFilesCallingApisView.RetrieveUACFiles. That method expands them, and a second fixed set of
 * three names, into quoted SQL lists, places them and the application ids in the query text and
 * runs it asynchronously. Each returned row becomes one microcell holding file details and the
 * matched function name. Rows are collected into one reused Cell per application id, which is
 * written through SetCell when the id changes and again after the last row.
 */
using System;
using System.Text;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.PERMS
{
    /// <summary>
    /// Identify files that call Windows API functions which require administrative privileges.  
    /// </summary>
    internal class TLPU_001: RulePropertiesImplementation
    {
            public TLPU_001 (RuleGroup rule_group):
                base(rule_group){}

            public override void ProcessApplications(Transaction tran, 
                                                     ReportDataGenerator caller) {
                string[] API_CALLS = { "AbortSystemShutdown", "CreateProcessAsUser", "DebugActiveProcess", "InitiateSystemShutdown", "InitiateSystemShutdownEx", 
                                       "LookupPrivilegeDisplayName", "MQSetQueueSecurity", "SHCreateProcessAsUser", "SetDateTime", "SetFileValidData", "SetLocalTime", 
                                       "SetProcessWorkingSetSizeEx", "SetSystemTime", "SetSystemTimeAdjustment"};
                // RetrieveUACFiles expands each name into its plain, W (Unicode) and A (ANSI)
                // forms, so these 14 names become 42 quoted SQL entries.
                UACFilesCallingApisView[] calls = UACFilesCallingApisView.RetrieveUACFiles(tran, caller, API_CALLS);               
                if (calls == null) return;
                if (calls.Length > 0) {
                    // The first row whose id differs from 0 creates the cell. Rows of one
                    // application must come together, because a later return to an earlier id
                    // leads to a second SetCell for that application.
                    int last_appid=0; 
                    int this_appid; 
                    CellFields cell_fields = new CellFields();
                    Cell cell = null;
                    CellFields micro_cell_fields = new CellFields();
                    micro_cell_fields.Add("filename");
                    micro_cell_fields.Add("target_path");
                    micro_cell_fields.Add("version");
                    micro_cell_fields.Add("version_number", ValueTypeEnum.Long);
                    micro_cell_fields.Add("admin_functions");
                    Microcell micro_cell = new Microcell(micro_cell_fields); 
                    foreach (UACFilesCallingApisView call in calls) {
                        // A null application id in any row makes .Value throw
                        // InvalidOperationException.
                        this_appid = call._application_id.Value; 
                        // When the id changes, the previous application's cell is written first,
                        // and only then is the shared Cell recycled. The rag value is copied onto
                        // the cell again after each Recycle.
                        if (last_appid != this_appid) {
                            if (cell != null) {
                                caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                            }
                            else {
                                cell = new Cell(cell_fields);
                            }
                            cell.Recycle(); 
                            cell.RAG = rag;
                            last_appid = this_appid;
                        }
                        micro_cell["filename"] = call._long_filename;
                        micro_cell["target_path"] = call._target_path;
                        micro_cell["version"] = call._version;
                        micro_cell["version_number"] = call._version_number;
                        // Each row carries a single function name, and each row is added as its
                        // own microcell. A file that calls several listed functions therefore
                        // appears once for every row the query returns for it.
                        micro_cell["admin_functions"] = call._fname;
                        cell.Add(micro_cell); 
                    }
                   // Writes the last application's cell. calls.Length > 0 means the loop ran at
                   // least once, so cell is set.
                   caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                }
            }
    }

    /// <summary>
    /// Holds one row of the query used by TLPU_001: file identity and version data, the matched
    /// function name, manifest text and external manifest bytes. TLPU_001 reads only the
    /// application id, file name, target path, version, version number and function name.
    /// </summary>
    internal class UACFilesCallingApisView : View<UACFilesCallingApisView>
    {
        public string _file_key;
        public string _long_filename;
        public string _component;
        public string _target_path;
        public string _version;
        public string _fname;
        public string _internal_manifest;
        public string _description;
        public string _internal;
        public string _product_name;
        public string _original_name;
        public byte[] _external_manifest_binary;
        public byte[] _external_manifest_large_binary;
        public int? _application_id = null;
        public long? _version_number = null;
        public int? _external_manifest_fileinfo_id = null;
        public UACFilesCallingApisView() { }
        /// <summary>
        /// Reads 16 columns by position, and the read order differs from the field declaration
        /// order. The order is: application id (0), file key (1), component (2), long file name
        /// (3), target path (4), version (5), version number (6), function name (7), internal
        /// manifest (8), description (9), internal (10), product name (11), original name (12),
        /// external manifest file info id (13), external manifest binary (14) and large binary
        /// (15). DBNull becomes null.
        /// </summary>
        protected static UACFilesCallingApisView ObjectFactory(object[] aValues)
        {
            UACFilesCallingApisView retval = new UACFilesCallingApisView();
            int column_offset = 0;
            if (aValues[column_offset] != DBNull.Value)
                retval._application_id = (int)aValues[column_offset];

            retval._file_key = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._component = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._long_filename = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._target_path = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._version = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            if (aValues[++column_offset] != DBNull.Value)
                retval._version_number = (long)aValues[column_offset];
            retval._fname = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._internal_manifest = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._description = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._internal = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._product_name = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            retval._original_name = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

            if (aValues[++column_offset] != DBNull.Value)
                retval._external_manifest_fileinfo_id = (int)aValues[column_offset];
            retval._external_manifest_binary = (aValues[++column_offset] == DBNull.Value ? null : (byte[])aValues[column_offset]);

            retval._external_manifest_large_binary = (aValues[++column_offset] == DBNull.Value ? null : (byte[])aValues[column_offset]);

            return retval;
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
        /// <summary>
        /// Builds two quoted name lists, inserts them and the application ids into the embedded SQL
        /// text, and returns one view per row from AsynchExecuteAndConstructArray.
        /// </summary>
        public static UACFilesCallingApisView[] RetrieveUACFiles(Transaction tran, ReportDataGenerator caller, string[] apis)
        {
            tran.CreateCommand(); // create or clear a command
            StringBuilder sqlApis = new StringBuilder(100); // build the 'in' clause 
            // For each name this appends 'Name','NameW','NameA', with a comma after every entry
            // except the A form of the last name. For example, {"SetSystemTime"} gives
            // 'SetSystemTime','SetSystemTimeW','SetSystemTimeA'. An empty array yields an empty
            // string.
            for (int i = 0; i < apis.Length; i++)
            {
                sqlApis.Append("'" + apis[i] + "',");
                sqlApis.Append("'" + apis[i].ToString() + "W',");
                if (i == apis.Length - 1)
                {
                    sqlApis.Append("'" + apis[i] + "A'");
                }
                else
                {
                    sqlApis.Append("'" + apis[i].ToString() + "A',");
                }
            }
            // These three fixed names go through the same plain/W/A expansion and give nine quoted
            // entries for the {API_CALLS2} placeholder.
            string[] adminOnlyInstallAPIs = {"RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice"}; // build the 'or' clause 
            StringBuilder adminOnly = new StringBuilder(100);
            for (int i = 0; i < adminOnlyInstallAPIs.Length; i++)
            {
                adminOnly.Append("'" + adminOnlyInstallAPIs[i] + "',");
                adminOnly.Append("'" + adminOnlyInstallAPIs[i].ToString() + "W',");
                if (i == adminOnlyInstallAPIs.Length - 1)
                {
                    adminOnly.Append("'" + adminOnlyInstallAPIs[i] + "A'");
                }
                else
                {
                    adminOnly.Append("'" + adminOnlyInstallAPIs[i].ToString() + "A',");
                }
            }
            // Replace substitutes every occurrence of each placeholder. The id list and both name
            // lists are inserted into the SQL text directly rather than bound as parameters.
            string sql_string = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERMS.TLPU_001.sql");
            sql_string = sql_string.Replace("{APP_IDS}", caller.ApplicationIDs);
            sql_string = sql_string.Replace("{API_CALLS}", sqlApis.ToString());
            sql_string = sql_string.Replace("{API_CALLS2}", adminOnly.ToString());
            tran.Cmd.CommandText = sql_string;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
    } 
}
