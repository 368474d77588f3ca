/*
 * Reports, per application, the rows that an embedded SQL query returns for the current image's
 * OS, with fixes generated from each row's registry and component values. ProcessApplications
 * calls MyView.Retrieve, which fills in the query text, runs it asynchronously and maps each row
 * through ObjectFactory. It then groups consecutive rows with the same application id into one
 * Cell of microcells and writes each finished Cell with caller.Report.SetCell.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VistaModule.WRP
{
    class WRPR_002 : RulePropertiesImplementation, IImageRule
    {
        public WRPR_002(RuleGroup rule_group)
            : base(rule_group)
        { }

        #region IImageRule Members

        /// <summary>
        /// Returns without writing any cell when Retrieve gives null or an empty array.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] matches = MyView.Retrieve(tran, caller);
            if (matches == null) return;

            // if any matches found then create new cell
            if (matches.Length > 0)
            {
                // The cell definition has no fields of its own; all row data lives in the
                // microcells.
                CellFields cell_def = new CellFields();

                Cell cell = null;

                CellFields microcell_def = new CellFields();
                microcell_def.Add("component");
                microcell_def.Add("protected_root");
                microcell_def.Add("type");
                microcell_def.Add("key");
                microcell_def.Add("name");
                // Fix fields are appended after the five display fields, so the layout is complete
                // before the Microcell is built from it.
                this.PrepareMicroCellFieldsForFixes(microcell_def);

                // This one Microcell instance is refilled for every row and passed to cell.Add
                // each time.
                Microcell microcell = new Microcell(microcell_def);

                // int.MaxValue means no application yet, so the first row enters the branch below
                // and creates the cell. Rows sharing an id must be adjacent: with ids 5, 5, 9 the
                // cell for 5 is written when 9 appears and the cell for 9 after the loop, but ids
                // 5, 9, 5 would write application 5 twice.
                int application_id = int.MaxValue;
                foreach (MyView match in matches)
                {
                    // .Value throws InvalidOperationException if the application id column was
                    // null.
                    int input_application_id = match._application_id.Value;

                    // if application id is different then save this cell and create new one
                    if (application_id != input_application_id)
                    {
                        // On the first change there is no cell yet, so one is created. On later
                        // changes the finished cell is saved under the previous id, and the same
                        // Cell object is then recycled for the next application.
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_def);

                        cell.Recycle();
                        cell.RAG = this.rag;

                        application_id = input_application_id;
                    }

                    microcell["component"] = match._component;
                    microcell["protected_root"] = match._root;
                    microcell["type"] = match._type;
                    microcell["key"] = match._key;
                    microcell["name"] = match._name;

                    // The registry value is never shown in the microcell; it only feeds the
                    // generated fixes.
                    StoreFixes(microcell, WRP_Common.generate_regremove_fixes(match._registry, match._component, true));

                    cell.Add(microcell);

                }

                // Writes the last application's cell, which the loop itself never saves.
                caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        public string OSFamily
        {
            get { return "Windows Vista"; }
        }




        #endregion



        private class MyView : View<MyView>
        {
            public string _registry;
            public string _component;
            public string _root;
            public string _type;
            public string _key;
            public string _name;
            public int? _application_id = null;

            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // Columns are read by position: 0 is the application id, and 1 to 6 are registry,
                // component, root, type, key and name. Each ++i runs before the aValues[i] on its
                // line, so both read the same column; DBNull becomes null.
                view._application_id = (aValues[i] != DBNull.Value) ? new Nullable<int>((int)aValues[i]) : new Nullable<int>();
                view._registry = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._component = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._root = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._type = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._key = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._name = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                return view;
            }

            protected static void BindParams(Transaction aTran)
            { }

            #region View methods that must always be overridden

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                // CreateCommand must run before tran.Cmd is used below.
                tran.CreateCommand();

                // get the SQL
                string sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.WRP.WRPR_002.sql");

                // Placeholders are replaced as plain text, so the application id list and the OS
                // id are pasted into the SQL exactly as given.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the query through the caller's polling callback and builds one MyView per
                // row.
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            #endregion
        }
    }
}
