/*
 * Builds one report cell per application from network bytes-per-second readings.
 * ProcessApplications calls the nested MyView.Retrieve, which substitutes the caller's application
 * ids into an embedded SQL text, runs it and returns one MyView per row. Consecutive rows sharing
 * an application id are gathered into one Cell, each row adding a Microcell entry, and each
 * finished Cell goes to caller.Report.SetCell. Because grouping relies on adjacency, rows must
 * come ordered by application id for each application to end up in one cell.
 */
using System;
using System.Linq;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Data;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.PERF
{
    internal class NET_BYTES_001 : RulePropertiesImplementation
    {
        public NET_BYTES_001(RuleGroup rule_group)
            : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] myviews = MyView.Retrieve(tran, caller);
            // Nothing is reported when Retrieve returns null or an empty array.
            if (myviews == null) return;

            if (myviews.Length > 0)
            {
                CellFields cfs = new CellFields();
                Cell cell = null;

                // The field names are set once, and the single Microcell built here is refilled
                // per row before being added to the cell.
                CellFields config_values = new CellFields();
				config_values.Add("from");
				config_values.Add("to");
				config_values.Add("bytes_per_second");
				config_values.Add("measure");
				config_values.Add("performance_rag");
				config_values.Add("amber_threshold");
				config_values.Add("red_threshold");
				Microcell microcell = new Microcell(config_values);

                // int.MaxValue marks that no application is open, so the first row, e.g. id 5,
                // begins a group.
                int old_app_id = int.MaxValue;

                foreach (MyView myview in myviews)
                {
                    // Value throws InvalidOperationException for a row with a DBNull application
                    // id, so each row must supply one.
                    int app_id = myview._application_id.Value;

                    if (old_app_id != app_id)
                    {
                        // On a new id, the previous application's cell is sent and then reused;
                        // the Cell is only constructed at the first change. For ids 8, 8, 10 the
                        // cell is sent with two rows for 8, then cleared for 10.
                        if (cell != null)
                            caller.Report.SetCell(tran, old_app_id, this.Parent.Identifier, base.Identifier, cell, caller);
                        else
                            cell = new Cell(cfs);

                        // The cell is emptied for the new application, with RAG starting again at
                        // Black.
                        cell.Recycle();
                        cell.RAG = RAG.Black;

                        old_app_id = app_id;
                    }

                    // "u" formats as yyyy-MM-dd HH:mm:ssZ without converting to UTC, and a DBNull
                    // time shows as DateTime.MinValue.
                    microcell["from"] = myview._from.ToString("u");
                    microcell["to"] = myview._to.ToString("u");
					// The suffix is appended with no space, so 1500 gives "1500bytes / sec". A
					// value of 0 gives just "bytes / sec" because # drops a lone zero.
					microcell["bytes_per_second"] = myview._value.ToString("##")+"bytes / sec";
                    microcell["measure"] = myview._measure;
                    microcell["performance_rag"] = myview._rag;
                    microcell["amber_threshold"] = myview._amber.ToString();
                    microcell["red_threshold"] = myview._red.ToString();

                    cell.Add(microcell);
                }

                // Sends the final application's cell, which the loop only sends when a further id
                // appears.
                caller.Report.SetCell(tran, old_app_id, this.Parent.Identifier, base.Identifier, cell, caller);
            }
        }
		
        internal class MyView : View<MyView>
        {
                 public Nullable<int> _application_id = null;         
public DateTime _from = DateTime.MinValue;   
public DateTime _to = DateTime.MinValue;   
public int _value = 0;   
public string _measure = null;   
public string _rag = "";   
public int _amber = 0;   
public int _red = 0;   
            
            /// <summary>
            /// Reads one row positionally: application id, from, to, value, measure, rag, amber,
            /// red. A DBNull becomes null, MinValue or 0, with _rag becoming null rather than its
            /// "" default.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myview = new MyView();

                int index = 0;
				            myview._application_id =aValues[index] == DBNull.Value ? (Nullable<int>) null : (int) aValues[index];
myview._from = aValues[++index] == DBNull.Value ? DateTime.MinValue : (DateTime) aValues[index];
myview._to = aValues[++index] == DBNull.Value ? DateTime.MinValue : (DateTime) aValues[index];
// The rate column is expected as a boxed Int64 and is unboxed as long before narrowing to int; a
// direct int unbox would throw.
myview._value = aValues[++index] == DBNull.Value ? 0 : (int) (Int64) aValues[index];
myview._measure =aValues[++index] == DBNull.Value ? null : (string) aValues[index];
myview._rag =aValues[++index] == DBNull.Value ? null : (string) aValues[index];
// The threshold columns are unboxed directly as int, so they must be returned as 32-bit integers.
myview._amber = aValues[++index] == DBNull.Value ? (int)0: (int) aValues[index] ;
myview._red = aValues[++index] == DBNull.Value ? (int)0: (int) aValues[index] ;

                return myview;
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
            /// Creates a command on the transaction and reads the SQL from an embedded resource. It
            /// then replaces every {APP_IDS} token with the caller's ApplicationIDs and executes
            /// the query via AsynchExecuteAndConstructArray with the caller's callback and poll
            /// interval.
            /// </summary>
            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                String sqlCommandText = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERF.NET_BYTES_001.sql");
				sqlCommandText = sqlCommandText.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sqlCommandText;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

        }
    }
}
