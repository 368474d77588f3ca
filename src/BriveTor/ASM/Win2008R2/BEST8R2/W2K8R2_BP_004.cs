/*
 * Reports, per application, the rows returned by an embedded SQL resource scoped to the caller's
 * application IDs. MyView runs the query and turns each row into an object. ProcessApplications
 * then walks the rows, opens a new cell whenever the application ID changes, and writes the
 * finished cell to the report. Rows for one application must arrive next to each other, otherwise
 * that application's cell is written again. Applications absent from caller.AppId2App are skipped.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.BEST8R2
{
	internal class W2K8R2_BP_004 : RulePropertiesImplementation 
	{
		class MyView : View<MyView>
		{
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView v = new MyView();

				int ordinal = 0;

				// Columns are read by position, so the SELECT order in the resource must be
				// application ID, action, type, source, target; the pre-increment in each test
				// moves ordinal before both the DBNull check and the cast read it.
				v._application_id = aValues[ordinal] == DBNull.Value ? (int ? )null : (int)(aValues[ordinal]);
				v._action = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);                
				v._type = aValues[++ordinal] == DBNull.Value ? (int?)null : (int)(aValues[ordinal]);
                v._source = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);                
                v._target = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
                return v;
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
			public int? _application_id = null;
			public string _action;
            public int? _type = null;
			public string _source;
            public string _target;

			public static MyView[] RetrieveCustomActions(Transaction tran,ReportDataGenerator caller)
            {
                tran.CreateCommand();
				string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.BEST.BP_004.sql");
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
								
			    return View<MyView>.AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval,null);                
            }

            #region RulesImplementation Members
		}
        public W2K8R2_BP_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            MyView[] views = MyView.RetrieveCustomActions(tran,caller); if (views == null) return;
            if(views.Length >0)
            {
                CellFields fdesc = new CellFields();
                Cell cell = null;
                CellFields fields_def = new CellFields();
                fields_def.Add("action");
                fields_def.Add("type");
                fields_def.Add("source");
                fields_def.Add("target");
                Microcell microcell = new Microcell(fields_def);

                // int.MaxValue marks that no application has been started yet; if every row is
                // skipped it stays there and nothing is written to the report.
                int last_id = int.MaxValue;

                foreach(MyView view in views)
                {
                    // .Value throws if a row has a null application ID.
                    int id = view._application_id.Value;
                    if(caller.AppId2App[id] == null) continue;

                    // Example for IDs 7, 7, 9: the first row creates the cell and sets last_id to
                    // 7, and the second only adds to it. The third row writes the cell for 7,
                    // recycles it and switches to 9. The write after the loop then emits 9.
                    if(last_id != id)
                    {
                        if(cell != null)
                        {
                            caller.Report.SetCell(tran,last_id,Parent.Identifier,Identifier,cell,caller);
                        }
                        else
                        {
                            cell = new Cell(fdesc);
                        }
                        cell.Recycle();
                        cell.RAG = rag;

                        last_id = id;
                    }

                    microcell["action"] = view._action;
                    // A null type becomes an empty string through Nullable ToString.
                    microcell["type"] = view._type.ToString();
                    microcell["source"] = view._source;
                    microcell["target"] = view._target;

                    cell.Add(microcell);
                }

                if(last_id != int.MaxValue)
                {
                    caller.Report.SetCell(tran,last_id,Parent.Identifier,Identifier,cell,caller);
                }
            }
        }

        #endregion
    }
}
