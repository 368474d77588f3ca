/*
 * Reports, for each application of the current image, the registry rows that an embedded SQL query
 * returns for that image's OS, and attaches registry-removal fixes to each row. MyView.Retrieve
 * fills in the query's placeholders and runs it asynchronously, and ObjectFactory builds one
 * MyView per row. ProcessApplications groups consecutive rows by application id into one report
 * Cell and writes it with caller.Report.SetCell at each id change and after the loop. Each row
 * shows component, protected root, type, key and name.
 */
namespace BriveTor.ASM.Win2008R2.WRP8R2
{
    using System;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Win2008R2;
    using System.Data;
    using RuleModuleArchitecture = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

    internal class W2K8R2_WRPR_002 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_WRPR_002(RuleGroup rule_group)
          : base(rule_group)
        {
        }

        /// <summary>
        /// Null or empty results produce no report. A group is closed whenever the id differs from
        /// the previous row's, so rows of one application must be contiguous, or that application
        /// is written once per run.
        /// </summary>
        public override void ProcessApplications(Transaction tran, RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            MyView[] myViewArray = MyView.Retrieve(tran, caller);
            if (myViewArray == null)
            {
                return;
            }
            if (myViewArray.Length > 0)
            {
                CellFields _r_id_map = new CellFields();
                RuleModuleArchitecture.Reports.Cell cell = null;
                CellFields p_type = new CellFields();
                p_type.Add("component");
                p_type.Add("protected_root");
                p_type.Add("type");
                p_type.Add("key");
                p_type.Add("name");
                // Runs on p_type before the Microcell is constructed from it, so any fields added
                // here for StoreFixes are part of the layout.
                PrepareMicroCellFieldsForFixes(p_type);
                Microcell parameters = new Microcell(p_type);
                // int.MaxValue serves as "no application yet", so the first row opens a group. For
                // example, ids 2, 6, 6 write group 2 when 6 appears, and group 6 after the loop.
                int rule_or_fix_ident = int.MaxValue;
                foreach (MyView view in myViewArray)
                {
                    // Throws InvalidOperationException if a row has a null application id.
                    int _application_id = view._application_id.Value;
                    if (rule_or_fix_ident != _application_id)
                    {
                        // The cell is created on the first row and reused afterwards. Each later
                        // id change writes the finished group under the previous id, and then
                        // Recycle and the rag value prepare the cell for the new application.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, rule_or_fix_ident, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new RuleModuleArchitecture.Reports.Cell(_r_id_map);
                        }
                        cell.Recycle();
                        cell.RAG = rag;
                        rule_or_fix_ident = _application_id;
                    }
                    parameters["component"] = view._component;
                    // The view's root value is reported as protected_root; the shared Microcell is
                    // overwritten on every row before being added.
                    parameters["protected_root"] = view._root;
                    parameters["type"] = view._type;
                    parameters["key"] = view._key;
                    parameters["name"] = view._name;
                    // Fixes are built from the registry and component columns, with true passed as
                    // the third argument.
                    StoreFixes(parameters, W2K8R2_WRP_Common.generate_regremove_fixes(view._registry, view._component, true));
                    cell.Add(parameters);
                }
                // Writes the final application's group, which the loop leaves open.
                caller.Report.SetCell(tran, rule_or_fix_ident, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        public string OSFamily {
            get
            {
                return "Windows Server 2008 R2";
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = new int?();
            public string _registry;
            public string _component;
            public string _root;
            public string _type;
            public string _key;
            public string _name;

            public MyView()
            {
            }

            /// <summary>
            /// Maps one row by position: application id, registry, component, root, type, key and
            /// name. The query must select these seven columns first, in that order. DBNull becomes
            /// null, and other values are cast directly, so an unexpected column type throws
            /// InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myView = new MyView();
                int index = 0;
                myView._application_id = aValues[index] == DBNull.Value ? new int?() : new int?((int)aValues[index]);
                index++;
                myView._registry = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._component = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._root = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._type = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._key = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._name = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                return myView;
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
            /// Reads the query from an embedded resource and replaces {APP_IDS} with
            /// caller.ApplicationIDs and {OS_ID} with the current image's OS id as text. It runs
            /// the text command asynchronously using the caller's callback and poll interval.
            /// </summary>
            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.WRP.WRPR_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                string osId = caller.CurrentImage.OSid.ToString();
                sql = sql.Replace("{OS_ID}", osId);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
