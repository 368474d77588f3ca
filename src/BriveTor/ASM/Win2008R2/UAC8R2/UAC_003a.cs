/*
 * Lists rundll32 usage for the report applications on the current image, with one report cell per
 * application. RetrieveRundll loads a stored SQL query, fills in the application ids and the
 * current image's OS id, and builds MyView rows through ObjectFactory. ProcessApplications then
 * adds one type/location/command-line microcell per row and sends the cell to
 * caller.Report.SetCell each time the application id changes and after the last row.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Rundll32 usage in the report applications/images for 8R2.
    /// </summary>
    class W2K8R2_UAC_003a : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_UAC_003a(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] a_views = MyView.RetrieveRundll(tran, caller);
            // A null query result ends the rule without output, and an empty array is passed over
            // by the length check.
            if (a_views == null)
                return;

            if (a_views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("type");
                micro_cell_fields.Add("location");
                micro_cell_fields.Add("command_line");
                Microcell microcell = new Microcell(micro_cell_fields);
                // int.MaxValue marks "no application yet", so the first row creates the cell. Ids
                // 3, 3, 8 give two SetCell calls: one for 3 when 8 appears, and one for 8 after
                // the loop. Only consecutive rows share a cell.
                int cellApplication = int.MaxValue;
                foreach (MyView view in a_views)
                {
                    // A null application id makes Value throw.
                    int aid = view._application_id.Value;
                    if (cellApplication != aid)
                    {
                        // change in application
                        if (cell != null)
                            caller.Report.SetCell(
                                tran,
                                cellApplication,
                                ((Identity)this.Parent).Identifier,
                                this.Identifier,
                                cell,
                                caller);
                        else
                            cell = new Cell(cell_fields);
                        // The single Cell is cleared and given the rule's RAG after each flush, so
                        // it can be refilled for the next application.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        cellApplication = aid;
                    }
                    microcell["type"] = view._type;
                    // Each doubled backslash in the stored path is turned into a single one, for
                    // example C:\\Windows\\x.exe becomes C:\Windows\x.exe. A null source would
                    // throw here.
                    microcell["location"] = view._source.Replace("\\\\", "\\");
                    microcell["command_line"] = view._command_line;
                    cell.Add(microcell);
                }
                // The length check ensures the loop created the cell, so this last flush needs no
                // guard.
                caller.Report.SetCell(
                    tran,
                    cellApplication,
                    ((Identity)this.Parent).Identifier,
                    this.Identifier,
                    cell,
                    caller);
            }
        }

        /// <summary>
        /// Returns a fixed family name as part of IImageRule.
        /// </summary>
        public string OSFamily
        {
            get { return ("Windows Server 2008 R2"); }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _type;
            public string _source;
            public string _command_line;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                // Columns are read by position: application id, type, source, command line. The id
                // must unbox as a 32-bit int.
                view._application_id = (aValues[0] != DBNull.Value ? (int?)(aValues[0]) : default(int?));
                view._type = (aValues[1] == DBNull.Value ? (string)null : (string)(aValues[1]));
                view._source = (aValues[2] == DBNull.Value ? (string)null : (string)(aValues[2]));
                view._command_line = (aValues[3] == DBNull.Value ? (string)null : (string)(aValues[3]));
                return (view);
            }

            /// <summary>
            /// Nothing is bound, because RetrieveRundll puts its values directly into the SQL text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                return;
            }

            /// <summary>
            /// Retrieves all rundlls from the report applications/images
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static MyView[] RetrieveRundll(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_003a.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                // Besides the application ids, the query is limited by the OS id of the image
                // being reported, written in as decimal text.
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return (AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null));
            }
        }
    }
}
