/*
 * Builds CPU usage report entries for a set of applications. Retrieve runs an embedded SQL query
 * with the caller's application IDs spliced in, and ObjectFactory turns each result row into a
 * MyView. ProcessApplications walks those rows, filling one Cell per application with one
 * Microcell per row and passing each finished Cell to caller.Report.SetCell. A single Cell object
 * and a single Microcell object are reused for the whole run, so the order of steps inside the
 * loop matters.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using System.Data;

namespace BriveTor.ASM.XenAppRuleModule.PERF
{
    class CPU_PROCPERC_001 : RulePropertiesImplementation
    {
        public CPU_PROCPERC_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Every Cell sent from here gets a Green RAG; the per-row rating is carried only as the
        /// performance_rag text. A null result from Retrieve, or an empty array, ends the method
        /// without any SetCell call.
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

                pair.Add("from");
                pair.Add("to");
                pair.Add("cpu_usage");
                pair.Add("measure");
                pair.Add("performance_rag");
                pair.Add("amber_threshold");
                pair.Add("red_threshold");

                Microcell micro_cell = new Microcell(pair);

                // Int32.MaxValue is a sentinel, so the first row opens a group unless its id is
                // Int32.MaxValue itself. Groups are found only by comparing each row with the
                // previous one, so an application's rows must be contiguous to reach one SetCell
                // call: ids 5,5,7 give two calls, while ids 5,7,5 give three.
                int run_number = Int32.MaxValue;
                int current_run_number;
                foreach (MyView view_object in ar)
                {
                    // If the column was DBNull, .Value throws InvalidOperationException, so the
                    // query must not return a null application id.
                    current_run_number = view_object._application_id.Value;
                    if (run_number != current_run_number)
                    {
                        // When the id changes, the previous group's Cell is sent before it is
                        // reused. On the first change, cell is still null, so it is created
                        // instead and nothing empty is sent.
                        if (null != cell)
                        {
                            caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cf);
                        }

                        cell.Recycle();
                        cell.RAG = RAG.Green;
                        run_number = current_run_number;
                    }

                    micro_cell["from"] = view_object._from.ToString("u");
                    micro_cell["to"] = view_object._to.ToString("u");
                    // The custom format prints the digits followed by a literal percent sign: 57
                    // becomes "57%". Zero becomes a bare "%", because # placeholders drop
                    // insignificant zeros.
                    micro_cell["cpu_usage"] = view_object._value.ToString("##\\%");
                    micro_cell["measure"] = view_object._measure;
                    micro_cell["performance_rag"] = view_object._rag;
                    micro_cell["amber_threshold"] = view_object._amber.ToString();
                    micro_cell["red_threshold"] = view_object._red.ToString();

                    cell.Add(micro_cell);
                }

                // The loop sends a group only when the next group starts, so the last group is
                // sent here. ar.Length > 0 guarantees that cell is not null at this point.
                caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
            }
        }

        internal class MyView: View<MyView>
        {
            public int _value;
            public string _measure;
            public int _amber;
            public int _red;
            public int? _application_id = new int?();
            public DateTime _from = DateTime.MinValue;
            public DateTime _to = DateTime.MinValue;
            public string _rag = "";

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int next = 0;
                // Values are read by position, so the query's columns must come in this order:
                // application id, from, to, value, measure, rag, amber, red.
                result._application_id = aValues[next] == DBNull.Value ? null : (int?)((int)aValues[next]); next++;
                result._from = aValues[next] == DBNull.Value ? DateTime.MinValue : (DateTime)aValues[next]; next++;
                result._to = aValues[next] == DBNull.Value ? DateTime.MinValue : (DateTime)aValues[next]; next++;
                // The value column must arrive boxed as a long; it is unboxed as long and then
                // narrowed to int.
                result._value = aValues[next] == DBNull.Value ? 0 : (int)((long)aValues[next]); next++;
                result._measure = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._rag = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                // Unlike the columns above, amber and red have no fallback: a DBNull here makes
                // .Value throw InvalidOperationException.
                result._amber = (aValues[next] == DBNull.Value ? null : (int?)((int)aValues[next])).Value; next++;
                result._red = (aValues[next] == DBNull.Value ? null : (int?)((int)aValues[next])).Value;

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
            /// Loads the embedded SQL text and replaces the {APP_IDS} placeholder with
            /// caller.ApplicationIDs by plain string substitution. The command is then run through
            /// AsynchExecuteAndConstructArray with the caller's progress callback and poll
            /// interval.
            /// </summary>
            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string s = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERF.CPU_PROCPERC_001.sql");
                s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = s;
                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
