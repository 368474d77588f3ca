/*
 * Reports setup files that depend on Windows Installer files whose versions are older than the
 * ones listed for the platform. RetrieveSetupFiles runs a stored SQL query restricted to the
 * caller's application ids and maps each row to a MyView through ObjectFactory.
 * ProcessApplications then groups consecutive rows by application id and builds one microcell per
 * file with its name, target path, version text and numeric version. It passes each completed cell
 * to caller.Report.SetCell when the id changes and once at the end.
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
    /// There are setup files that relies on Windows Installer files with older versions than
    /// what ships in 8R2.
    /// </summary>
    class W2K8R2_UAC_004 : RulePropertiesImplementation
    {
        public W2K8R2_UAC_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] a_views = MyView.RetrieveSetupFiles(tran, caller);
            // A null result ends the rule without any report output.
            if (a_views == null)
                return;

            if (a_views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("filename");
                micro_cell_fields.Add("target_path");
                micro_cell_fields.Add("version");
                // version_number is declared as Int64 so that it can hold the long? read by
                // ObjectFactory, while the other fields are added with the default type.
                micro_cell_fields.Add("version_number", ValueTypeEnum.Int64);
                Microcell microcell = new Microcell(micro_cell_fields);
                // int.MaxValue means no application has been seen yet. With ids 2, 4, 4, the cell
                // for 2 is flushed when 4 appears and the cell for 4 is flushed after the loop, so
                // one application's rows must be adjacent to share a cell.
                int cellApplication = int.MaxValue;
                foreach (MyView view in a_views)
                {
                    // Value throws if the row carries a null application id.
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
                        // Clearing the reused Cell and setting its RAG again here applies to both
                        // a newly created cell and one that has just been flushed.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        cellApplication = aid;
                    }

                    // The same microcell object is overwritten for each file before it is added to
                    // the cell.
                    microcell["filename"] = view._long_filename;
                    microcell["target_path"] = view._target_path;
                    microcell["version"] = view._version;
                    microcell["version_number"] = view._version_number;

                    cell.Add(microcell);
                }
                // The Length check guarantees at least one row, so the cell exists for this final
                // flush.
                caller.Report.SetCell(
                    tran,
                    cellApplication,
                    ((Identity)this.Parent).Identifier,
                    this.Identifier,
                    cell,
                    caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = default(long?);

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // The index i advances with each column: 0 application id, 1 long file name, 2
                // target path, 3 version, 4 version number. Reordering the query's columns breaks
                // this mapping.
                view._application_id = (aValues[i] != DBNull.Value ? (int?)(aValues[i]) : default(int?));
                view._long_filename = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                view._target_path = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                view._version = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                // The long? cast unboxes, so the version number column must arrive as a 64-bit
                // integer, otherwise InvalidCastException is thrown.
                view._version_number = (aValues[++i] != DBNull.Value ? (long?)(aValues[i]) : default(long?));
                return (view);
            }

            /// <summary>
            /// No parameters exist, because every value is written into the SQL text by
            /// RetrieveSetupFiles.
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
            /// Retrieves all windows installer files from the report applications/images
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static MyView[] RetrieveSetupFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_004.sql");
                // Only the {APP_IDS} placeholder is replaced, so this query, unlike the image
                // rules, is not limited by OS id.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return (AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null));
            }
        }
    }
}
