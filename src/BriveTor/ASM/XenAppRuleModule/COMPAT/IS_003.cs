using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    /// <summary>
    /// User-mode (UMDF) drivers whose files call window and message APIs: the driver host runs as a service, whose
    /// windows the users of a Terminal Server session never see.
    /// </summary>
    class IS_003 : RulePropertiesImplementation
    {
        public IS_003(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Shares TDRV_001's cached INF rows under the same cache key, so BIN_VIEW.sql is not
            // run a second time.
            TDRV_001.BinaryView[] infs = TDRV_001.BinaryView.RetrieveBinaryView(tran, caller);
            if (infs == null)
                return;

            // the files that the UMDF drivers' INF files copy
            StringBuilder file_filter = new StringBuilder((infs.Length + 1) * 13);
            foreach (TDRV_001.BinaryView inf in infs)
            {
                if (inf._binary == null)
                    continue;

                InfManager inf_manager = new InfManager(new System.IO.StreamReader(new System.IO.MemoryStream(inf._binary), Encoding.ASCII, true).ReadToEnd());
                inf_manager.BuildInf();
                // Skips INFs that are not UMDF, and UMDF INFs without a DestinationDirs section.
                if (!inf_manager.UMDF() || !inf_manager.SectionExists("DestinationDirs"))
                    continue;

                List<string> files = new List<string>();
                inf_manager.GetSourceDisksFiles(ref files);
                inf_manager.GetCopyFiles(ref files);
                foreach (string file in files)
                {
                    // A comma goes before every entry except the very first, so the list stays
                    // valid across several INFs.
                    if (file_filter.Length > 0)
                        file_filter.Append(",");
                    // Empty names are not skipped here, so an empty name adds a '' entry. Doubled
                    // quotes keep each name inside its literal.
                    file_filter.Append("'" + file.Replace("'", "''") + "'");
                }
            }

            // No copied files in any UMDF INF means no query.
            if (file_filter.Length == 0)
                return;

            // retrieve
            MyView[] results =
                MyView.RetrieveDriverFiles(tran, caller, file_filter.ToString());

            // check result
            if (results == null)
                return;

            // produce report
            if (results.Length > 0)
            {
                CellFields cell_fields = new CellFields();

                // output fields: 
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.long_type);
                microcell_fields.Add("function_name");
                Microcell microcell = new Microcell(microcell_fields);
                // int.MaxValue is a sentinel, so the first row always opens a cell. Each
                // application's rows are expected to arrive together.
                int prev_appid = int.MaxValue;
                int id;
                foreach (MyView result in results)
                {
                    // create next cell if new app id
                    id = result._application_id.Value;
                    if (prev_appid != id)
                    {
                        // output existing cell
                        if (cell != null)
                            caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_appid = id;
                    }

                    // prepare microcell
                    microcell["filename"] = result._long_filename;
                    microcell["target_path"] = result._target_path;
                    microcell["version"] = result._version;
                    microcell["version_number"] = result._version_number;
                    microcell["function_name"] = result._fname;

                    cell.Add(microcell);
                }

                // output last cell
                caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myview = new MyView();
                int idx = 0;

                myview._application_id = (aValues[idx] != DBNull.Value) ? (int?)aValues[idx] : null;
                myview._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                // Unboxing to long? needs the column to be a bigint. A boxed int would throw
                // InvalidCastException here.
                myview._version_number = (aValues[++idx] != DBNull.Value) ? (long?)aValues[idx] : null;
                myview._fname = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

                return myview;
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

            public static MyView[] RetrieveDriverFiles(Transaction tran, ReportDataGenerator caller, string file_filter)
            {
                tran.CreateCommand();

                // Each name is expanded to its plain, W and A forms, e.g.
                // 'SetParent','SetParentW','SetParentA', with no trailing comma after the last.
                string[] calls = new string[] { "CreateWindow", "CreateWindowEx", "SetParent", "ShowWindow", "MessageBox", "GetMessage", "SendMessage", "PostMessage" };
                StringBuilder query_call = new StringBuilder(100);
                for (int i = 0; i < calls.Length; i++)
                {
                    query_call.Append("'" + calls[i] + "',");
                    query_call.Append("'" + calls[i] + "W',");

                    if (i == (calls.Length - 1))
                        query_call.Append("'" + calls[i] + "A'");
                    else
                        query_call.Append("'" + calls[i] + "A',");
                }

                string query = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.IS_003.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                query = query.Replace("{FILE_FILTER}", file_filter);
                query = query.Replace("{API_CALLS}", query_call.ToString());

                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
