/*
 * Reports, per application, rows of calling module, function, path, access and return text loaded
 * by the embedded TREG_2008_001 query. Retrieve substitutes the caller's application IDs into that
 * query and runs it, and ObjectFactory maps each row to a MyView by column position.
 * ProcessApplications turns consecutive rows with equal application ids into one Cell of
 * Microcells. Each Cell goes to caller.Report.SetCell when the id changes and once more after the
 * loop. The same Cell and Microcell objects are reused for every row.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.XenAppRuleModule.RUNTIME 
{
    class TREG_2008_001 : RulePropertiesImplementation
    {
        public TREG_2008_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// A null or empty result from Retrieve leaves the report untouched. Cells get their RAG
        /// from the inherited rag value.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] ar = MyView.Retrieve(tran, caller);
            if (ar == null)
            {
                return;
            }

            if (ar.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell cell = null;
                CellFields pair = new CellFields();

                pair.Add("calling_module");
                pair.Add("function");
                pair.Add("path");
                pair.Add("access");
                pair.Add("return");

                Microcell micro_cell = new Microcell(pair);

                // The sentinel makes the first row start a group. Only adjacent rows with the same
                // id share a Cell: ids 8,8,9 send two Cells, while ids 8,9,8 send three.
                int run_number = Int32.MaxValue;
                int current_run_number;
                foreach (MyView view_object in ar)
                {
                    // .Value throws InvalidOperationException when the row's application id was
                    // DBNull.
                    current_run_number = view_object._application_id.Value;
                    if (run_number != current_run_number)
                    {
                        // The previous group is flushed before reuse. The very first group has no
                        // Cell yet, so one is created and nothing is flushed.
                        if (null != cell)
                        {
                            caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cf);
                        }

                        cell.Recycle();
                        cell.RAG = rag;
                        run_number = current_run_number;
                    }

                    // Microcell fields are addressed by name, so this order does not have to
                    // follow the order of the pair list. _from_filepath appears as calling_module.
                    micro_cell["calling_module"] = view_object._from_filepath;
                    micro_cell["function"] = view_object._function;
                    micro_cell["path"] = view_object._path;
                    micro_cell["return"] = view_object._return;
                    micro_cell["access"] = view_object._access;

                    cell.Add(micro_cell);
                }

                // Sends the final group, which the loop never flushes itself. cell is non-null
                // here because the array had at least one row.
                caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
            }

        }

      
        internal class MyView : View<MyView>
        {
            public int? _application_id = new int?();
            public int? _pid = new int?();
            public string _from_filepath;
            public string _function;
            public string _path;
            public string _return;
            public string _access;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();
                int next = 0;
                // Column order matters: application id, pid, from filepath, function, path,
                // return, access. Any DBNull maps to null.
                result._application_id = aValues[next] == DBNull.Value ? null : (int?)(int)aValues[next]; next++;
                result._pid = aValues[next] == DBNull.Value ? null : (int?)(int)aValues[next]; next++;
                result._from_filepath = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._function = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._path = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._return = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._access = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                return result;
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
            /// Loads the TREG_2008_001 SQL resource and inserts caller.ApplicationIDs in place of
            /// {APP_IDS} by text replacement. It then runs the query asynchronously using the
            /// caller's callback and poll interval.
            /// </summary>
            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string s = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2008_001.sql");
                s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = s;
                tran.Cmd.CommandType = CommandType.Text;
                
                return BriveTor.ASM.DataLayer.BaseLayer.View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
