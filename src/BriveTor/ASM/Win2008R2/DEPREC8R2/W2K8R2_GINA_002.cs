/*
 * Builds one report cell per application listing, for each row, a file name, target path, version,
 * version number and function name. RetrieveCplFiles expands a fixed list of function names into a
 * quoted, comma-separated string and places it and the application ids into a query from a string
 * resource before running it. ObjectFactory turns each row into a MyView. ProcessApplications then
 * groups consecutive rows by application id into one reused Cell, writing it to caller.Report on
 * every id change and after the last row.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    internal class W2K8R2_GINA_002 : RulePropertiesImplementation
    {
        public W2K8R2_GINA_002(ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveCplFiles(tran, caller);
            // A null result and an empty array both return without writing any cell.
            if (results == null)
                return;

            if (results.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell parent_item_cell = null;

                CellFields cf_api = new CellFields();
                cf_api.Add("filename");
                cf_api.Add("target_path");
                cf_api.Add("version");
                cf_api.Add("version_number", ValueTypeEnum.Int32);
                cf_api.Add("function_name");
                Microcell microcell_api = new Microcell(cf_api);

                // Starts at a value no expected id should equal, so the first row creates the
                // cell; rows for one application must be adjacent, or SetCell is called for it
                // once per run of rows.
                int current_application_id = Int32.MaxValue;

                foreach (MyView result in results)
                {
                    int new_application_id = result._application_id.Value;

                    if (current_application_id != new_application_id)
                    {
                        // SetCell must run before current_application_id is updated, so the
                        // finished entries are filed under their own application.
                        if (parent_item_cell != null)
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, parent_item_cell, caller);
                        else
                            parent_item_cell = new Cell(cf);

                        // Both a newly created and a just-written cell pass through Recycle and
                        // get this rule's rag before the new application's rows are added.
                        parent_item_cell.Recycle();
                        parent_item_cell.RAG = this.rag;

                        current_application_id = new_application_id;
                    }

                    microcell_api["filename"] = result._long_filename;
                    microcell_api["target_path"] = result._target_path;
                    microcell_api["version"] = result._version;
                    microcell_api["version_number"] = result._version_number;
                    microcell_api["function_name"] = result._fname;

                    parent_item_cell.Add(microcell_api);
                }

                // Flushes the final application, which no later id change would write.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, parent_item_cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;
            public System.Nullable<int> _application_id;
            public System.Nullable<long> _version_number;
            public string _fname;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();

                int column = 0;
                // Reads columns by position: 0 application id, 1 file name, 2 target path, 3
                // version, 4 version number, 5 function name. The casts unbox, so column 0 must
                // hold an int and column 4 a long, not any other numeric type; DBNull becomes
                // null.
                instance._application_id = aValues[column] == DBNull.Value ? new System.Nullable<Int32>() : (Int32)aValues[column];
                instance._long_filename = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];
                instance._target_path = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];
                instance._version = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];
                instance._version_number = aValues[++column] == DBNull.Value ? new System.Nullable<long>() : (long)aValues[column];
                instance._fname = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];

                return instance;
            }

            /// <summary>
            /// No parameters are bound; both inputs reach the query through text replacement in
            /// RetrieveCplFiles.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                return;
            }

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Each of these 19 names becomes three quoted entries, bare and with W and A
                // appended, giving 57 entries.
                string[] api = new string[] { "WlxActivateUserShell", "WlxDisplayLockedNotice",
                  "WlxDisplaySASNotice", "WlxDisplayStatusMessage", "WlxGetConsoleSwitchCredentials", "WlxGetStatusMessage",
                  "WlxInitialize", "WlxIsLockOk", "WlxIsLogoffOk", "WlxLoggedOnSAS", "WlxLoggedOutSAS",
                  "WlxLogoff", "WlxNegotiate", "WlxNetworkProviderLoad", "WlxRemoveStatusMessage",
                  "WlxScreensaverNotify", "WlxShutdown", "WlxStartApplication", "WlxWkstaLockedSAS"};
                // 100 is only a starting capacity; the builder grows as entries are appended.
                StringBuilder full_list = new StringBuilder(100);
                for (int x = 0; x < api.Length; x++)
                {
                    full_list.Append("'" + api[x] + "',");
                    full_list.Append("'" + api[x] + "W',");
                    // Only the A entry of the last name omits the trailing comma, so the list ends
                    // 'WlxWkstaLockedSAS','WlxWkstaLockedSASW','WlxWkstaLockedSASA' with no
                    // dangling separator.
                    if (x == api.Length - 1)
                        full_list.Append("'" + api[x] + "A'");
                    else
                        full_list.Append("'" + api[x] + "A',");
                }

                // CreateCommand above must run before CommandText is set; {APP_IDS} and
                // {API_CALLS} are both replaced as plain text.
                string sSQL = ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.GINA_002.sql");
                sSQL = sSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                sSQL = sSQL.Replace("{API_CALLS}", full_list.ToString());

                tran.Cmd.CommandText = sSQL;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
