/*
 * Builds report cells for this rule from rows returned by an embedded SQL query.
 * ProcessApplications calls MyView.Retrieve, which loads the SQL resource, inserts the caller's
 * application IDs and runs it asynchronously, with ObjectFactory turning each row into a MyView.
 * Consecutive rows sharing an application id become microcells in one Cell, which is written
 * through Report.SetCell when the id changes and once more after the loop.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.XenAppRuleModule.RUNTIME {
	internal class TREG_VIOL_001 : RulePropertiesImplementation {
	

		public TREG_VIOL_001(RuleGroup rule_group): base (rule_group) {
		}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
            MyView[] report_items = MyView.Retrieve(tran, caller);
            if (report_items == null) {
                // Out of time in this future returning multi-tasker
                return;
            }
            if (report_items.Length > 0) {
                CellFields CELL_COLUMNS = new CellFields();
                Cell cell = null;
                CellFields MICROCELL_FIELDS = new CellFields();
                MICROCELL_FIELDS.Add("calling_module");  
                MICROCELL_FIELDS.Add("function");                
                MICROCELL_FIELDS.Add("path");
                MICROCELL_FIELDS.Add("access");
                MICROCELL_FIELDS.Add("return");
                Microcell microcell = new Microcell(MICROCELL_FIELDS);
                // Starting value the first row's id is compared against, so the first row normally
                // opens the first cell.
                int application_id = Int32.MaxValue;
                // Rows are grouped only while the same application id repeats in sequence; if an
                // id reappears later, a second cell is built and set for it.
                foreach(MyView r in report_items) {
                    int r_application_id = r._application_id.Value;
                    if (application_id != r_application_id) {
                        // New Cell
                        if (cell != null) {
                            // Writes the finished cell of the previous application before it is
                            // recycled for the next one.
                            caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        } else {
                            // One Cell object is created on the first group and reused for every
                            // later group through Recycle.
                            cell = new Cell(CELL_COLUMNS);
                        }
                        cell.Recycle();
                        cell.RAG = this.rag;
                        application_id = r_application_id;
                    }
                    // Add Microcell
                    microcell["calling_module"] = r._from_filepath;
                    microcell["function"] = r._function;
                    microcell["path"] = r._path;
					microcell["return"] = r._return;
					microcell["access"] = r._access;
                    cell.Add(microcell);
                }
                // Writes the last group, which the loop never writes because no id change follows
                // it.
                caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
		}

        internal class MyView: BriveTor.ASM.DataLayer.BaseLayer.View<TREG_VIOL_001.MyView> {
			public Nullable<int> _application_id = null;
			public Nullable<int> _pid = null;
			public string _from_filepath;
			public string _function;
			public string _path;
			public string _return;
			public string _access;
			public MyView() {}
			protected static MyView ObjectFactory(object[] aValues) {
				MyView d = new MyView();
				int i = 0;
				// Columns are read by position (0 application id, 1 pid, then file path, function,
				// path, return, access), so the query's select order must match; DBNull becomes
				// null.
				d._application_id = (aValues[i] == DBNull.Value) ? default(Nullable<int>) : (int)aValues[i];
				d._pid = (aValues[++i] == DBNull.Value) ? default(Nullable<int>) : (int)aValues[i];
				d._from_filepath = (aValues[++i] == DBNull.Value) ? default(string) : (string)aValues[i];
				d._function = (aValues[++i] == DBNull.Value) ? default(string) : (string)aValues[i];
				d._path = (aValues[++i] == DBNull.Value) ? default(string) : (string)aValues[i];
				d._return = (aValues[++i] == DBNull.Value) ? default(string) : (string)aValues[i];
				d._access= (aValues[++i] == DBNull.Value) ? default(string) : (string)aValues[i];
				return d;
			}
			protected static void BindParams(Transaction aTran) {}
			protected override void Marshal(Transaction aTran) {}
			protected override void Unmarshal(Transaction aTran) {}

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller) {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_VIOL_001.sql");
                // The {APP_IDS} placeholder is replaced as plain text with the caller's
                // ApplicationIDs string.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // Passes the caller's callback and poll interval; a null result is what
                // ProcessApplications treats as running out of time.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
	}
}
