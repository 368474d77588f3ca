using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    /// <summary>
    /// Files that load the Java virtual machine (jvm.dll): the Java runtime has to be on the streaming client or in the profile.
    /// </summary>
    internal class CASPLGJAVA_001 : RulePropertiesImplementation
    {
        public CASPLGJAVA_001(RuleGroup rule_group) : base(rule_group)
        { }

        // the query of the files (the rules that look for another runtime the same way name theirs)
        protected virtual string QueryName
        {
            get { return "BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM.CASPLGJAVA_001.sql"; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Rows for one application must be contiguous, because a change of id closes the
            // current cell.
            MyView[] rows = MyView.RetrieveCplFiles(tran, caller, QueryName);
            if (rows == null)
                return;

            if (rows.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64);
                microcell_fields.Add("requires");
                Microcell microcell = new Microcell(microcell_fields);

                // No application id may equal int.MaxValue, so the first row always creates the
                // cell.
                int last_application = int.MaxValue;
                foreach (MyView row in rows)
                {
                    // .Value throws InvalidOperationException if the query returns a null
                    // application id.
                    int application_id = row._application_id.Value;
                    if (last_application != application_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        last_application = application_id;
                    }

                    // One microcell is refilled and added per row. All five fields are overwritten
                    // each time.
                    microcell["filename"] = row._long_filename;
                    microcell["target_path"] = row._target_path;
                    microcell["version"] = row._version;
                    microcell["version_number"] = row._version_number;
                    // "requires" shows the dll column of the row.
                    microcell["requires"] = row._dll;
                    cell.Add(microcell);
                }
                // rows.Length > 0 means the loop ran, so the cell exists here. This stores the
                // last application's cell, which the loop never reaches.
                caller.Report.SetCell(tran, last_application, Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _dll;

            public MyView() : base() { }

            /// <summary>
            /// Columns are read by position: application id, filename, target path, version,
            /// version number, dll. Unboxing needs exactly int and long.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView row = new MyView();
                int c = 0;
                row._application_id = aValues[c] != DBNull.Value ? (int?)(int)aValues[c] : null;
                row._long_filename = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._target_path = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._version = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._version_number = aValues[++c] != DBNull.Value ? (long?)(long)aValues[c] : null;
                row._dll = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                return row;
            }

            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller, string query_name)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource(query_name);
                // The resource must contain {APP_IDS}; the ids are spliced into the SQL text.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
