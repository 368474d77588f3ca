/*
 * Reports files that match a list of Winlogon GINA function names, grouped by application.
 * RetrieveCplFiles builds that list, substitutes it and the caller's application IDs into an
 * embedded query, and returns one MyView per row. ProcessApplications uses the same grouping as
 * TGINA_001: a new cell starts whenever application_id changes, and each row records the file, its
 * path, its version and the matched function name.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    /*
     * Testing for CPL files that provide replacements to default GINA DLL
     */
    class TGINA_002 : RulePropertiesImplementation
    {
        public TGINA_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] entries = MyView.RetrieveCplFiles(tran, caller);

            if (entries == null)
                return;

            if (entries.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                // version_number is the only field given a type (LongType), matching the long?
                // read in ObjectFactory.
                microcell_fields.Add("version_number", ValueTypeEnum.LongType);
                microcell_fields.Add("function_name");

                Microcell microcell = new Microcell(microcell_fields);

                // The int.MaxValue sentinel forces the first row to open a group; rows for one
                // application must arrive contiguously, or that application's cell is set more
                // than once.
                int application_id = int.MaxValue;

                foreach (MyView view in entries)
                {
                    // Throws InvalidOperationException if the query returns a NULL application_id.
                    int app_id = (int)view._application_id;

                    // When the ID changes, the previous application's cell is set, or the cell is
                    // created on the first row, and it is then recycled for the new ID.
                    if (application_id != app_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle();

                        cell.RAG = rag;

                        application_id = app_id;
                    }

                    microcell["filename"] = view._long_filename;
                    microcell["target_path"] = view._target_path;
                    microcell["version"] = view._version;
                    microcell["version_number"] = view._version_number;
                    microcell["function_name"] = view._fname;
                    

                    cell.Add(microcell);
                }

                // Sets the final application's cell, which the loop never writes.
                caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            // Attributes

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
                MyView view = new MyView();

                int i = 0;

                // Positions 0 to 5 map to application_id, long_filename, target_path, version,
                // version_number and fname. DBNull becomes null, and version_number must be boxed
                // as a long or the unboxing throws.
                view._application_id    = (aValues[i] != System.DBNull.Value) ? (int?)aValues[i] : null;
                view._long_filename     = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._target_path       = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._version           = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._version_number    = (aValues[++i] != System.DBNull.Value) ? (long?)aValues[i] : null;
                view._fname             = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];

                return view;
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

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string[] api_calls = new string[] {"WlxActivateUserShell", "WlxDisplayLockedNotice", "WlxDisplaySASNotice", "WlxDisplayStatusMessage", "WlxGetConsoleSwitchCredentials", "WlxGetStatusMessage",
                "WlxInitialize", "WlxIsLockOk", "WlxIsLogoffOk", "WlxLoggedOnSAS", "WlxLoggedOutSAS", "WlxLogoff", "WlxNegotiate", "WlxNetworkProviderLoad", "WlxRemoveStatusMessage",
                "WlxScreensaverNotify", "WlxShutdown", "WlxStartApplication", "WlxWkstaLockedSAS" };
                
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);

                // Each of the 19 names contributes itself plus its W- and A-suffixed forms, giving
                // 57 quoted entries. Only the last name's A form omits the trailing comma, so the
                // list ends '...WlxWkstaLockedSAS','WlxWkstaLockedSASW','WlxWkstaLockedSASA'.
                for (int i = 0; i < api_calls.Length; i ++)
                {
                    sb.Append("'" + api_calls[i] + "',");
                    sb.Append("'" + api_calls[i] + "W',");
                    if (i == api_calls.Length -1)
                        sb.Append("'" + api_calls[i] + "A'");
                    else
                        sb.Append("'" + api_calls[i] + "A',");
                }
                // Both placeholders are filled by plain text replacement; the names need no
                // escaping because none contains a quote.
                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.TGINA_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{API_CALLS}", sb.ToString());
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
