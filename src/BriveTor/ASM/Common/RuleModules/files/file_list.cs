using System;
using System.Data;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.files
{
    /// <summary>
    /// A rule that lists the files its query selects, by application: filename, target path, version and version number,
    /// and, where the rule names a field for it, the query's sixth column. The UAC_015 rules (admin_functions) and the
    /// XP module's driver rules (INCDRV) are such rules, each with its own query.
    /// </summary>
    public abstract class file_list : RulePropertiesImplementation
    {
        protected file_list(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// The text of the rule's query ({APP_IDS} not yet replaced): each rule reads it with Resource.GetStringResource
        /// in its own class, so that it comes from the resources of the rule's own assembly.
        /// </summary>
        protected abstract string Query { get; }

        /// <summary>
        /// The microcell field of the query's sixth column; none where the query has five.
        /// </summary>
        protected virtual string DetailField
        {
            get { return null; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // When the retrieval gives null, no cell is written for any application.
            MyView[] items = MyView.RetrieveEntries(tran, caller, Query);
            if (items == null)
                return;

            if (items.Length > 0)
            {
                string detail_field = DetailField;

                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64);
                if (detail_field != null)
                    microcell_fields.Add(detail_field);
                Microcell microcell = new Microcell(microcell_fields);

                // This starts at a value taken to differ from the first row's id, so the first row
                // opens a cell.
                int last_application_id = int.MaxValue;
                foreach (MyView item in items)
                {
                    // Value throws InvalidOperationException on a null application_id. The rows
                    // must come grouped by application, because an id that reappears after another
                    // id gets a second SetCell.
                    int application_id = item._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        // One Cell object serves every application. The finished one is written
                        // out before it is recycled for the next. On the first row there is
                        // nothing to write yet, so the cell is created instead.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        last_application_id = application_id;
                    }

                    // One Microcell is refilled for every row and added to the cell each time.
                    microcell["filename"] = item._long_filename;
                    microcell["target_path"] = item._target_path;
                    microcell["version"] = item._version;
                    microcell["version_number"] = item._version_number;
                    if (detail_field != null)
                        microcell[detail_field] = item._detail;
                    cell.Add(microcell);
                }

                // The loop writes a cell only when the id changes, so the last application's cell
                // is written here.
                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _detail;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView item = new MyView();
                int i = 0;
                item._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];
                item._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];
                // The sixth column is optional. With five values _detail stays null, and
                // DetailField must then be null too, or a null detail is reported.
                if (aValues.Length > ++i)
                    item._detail = aValues[i] == DBNull.Value ? null : (string)aValues[i];
                return item;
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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string query)
            {
                tran.CreateCommand();

                // Only {APP_IDS} is replaced. The rule's query must hold no other placeholder.
                string sql = query.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
