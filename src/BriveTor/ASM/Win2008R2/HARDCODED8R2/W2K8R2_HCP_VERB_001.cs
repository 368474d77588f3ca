/*
 * Reports, for each application, the file-extension verbs and their commands and arguments
 * returned by an embedded SQL query. The nested MyView loads and maps the rows.
 * ProcessApplications turns each row into a Microcell and collects consecutive rows with the same
 * application id in one reused Cell. It passes that Cell to caller.Report.SetCell when the id
 * changes and once after the loop.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
	/// <summary>
	/// A(n) Dependency rule
	/// </summary>
	internal class W2K8R2_HCP_VERB_001 : RulePropertiesImplementation
	{
		public W2K8R2_HCP_VERB_001(RuleGroup rule_group) : base(rule_group)
		{ 
		}
		
		/// <summary>
		/// Called when the rule is executed.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// When the query yields null or no rows, the method returns without setting any cell.
			MyView[] arr = MyView.RetrieveMyView(tran, caller);
			
			if (arr == null)
			{
				return;
			}
			
			if (arr != null && arr.Length > 0)
			{
				CellFields scf = new CellFields();
				
				Cell c = null;
				CellFields mcscf = new CellFields();
				
				// The field keys declared here must match the ones assigned on the Microcell
				// below, including the "extention" spelling.
				mcscf.Add("extention");
				mcscf.Add("verb");
				mcscf.Add("command");
				mcscf.Add("argument");
				
				Microcell mc = new Microcell(mcscf);
				// The sentinel forces the first row through the change branch so that the Cell
				// exists before Add. Ids 1, 6, 6 give SetCell for 1 when 6 appears, then SetCell
				// for 6 with two microcells after the loop.
				int current_app_id = Int32.MaxValue;
				foreach (MyView v in arr)
				{
					// The cast throws if the row's application id is null.
					int new_app_id = (int)v._application_id;
					if (current_app_id != new_app_id)
					{
						if (c != null)
						{
							caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, c, caller); 
						}
						else
						{
							c = new Cell(scf);
						}
						
						// The Cell is cleared and given rag again for every new application,
						// because the same instance is reused.
						c.Recycle();
						c.RAG = rag;
						current_app_id = new_app_id;
					}
					
					mc["extention"] = v._extention;
					mc["verb"] = v._verb;
					mc["command"] = v._command;
					mc["argument"] = v._argument;
					
					c.Add(mc);
					
				}
				// The last group of rows is reported here, since no later id change triggers it.
				caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, c, caller); 
			}
		}
		
		
        private class MyView : View<MyView>
        {
			public string _extention;
			public string _verb;
			public string _command;
			public string _argument;
			
            public int? _application_id = null;

			public MyView()
			{
			}
			
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView rc = new MyView();

				int i = 0;
				
				// Column order is application id, extension, verb, command, argument at indexes 0
				// to 4. Each ++i advances one column, and DBNull becomes null.
				rc._application_id = (aValues[i] != DBNull.Value) ? ((int?)((int)aValues[0])) : null;
				rc._extention = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				rc._verb = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				rc._command = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				rc._argument = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

                return rc;
            }
			
          protected static void BindParams(Transaction aTran)
            {
            	
            }

			protected override void Marshal( Transaction aTran )
            {
                
            }

            protected override void Unmarshal( Transaction aTran )
            {
                
            }
			
			
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                // Locking on the MyView type lets only one thread at a time set and run this query
                // on tran.Cmd.
                lock (typeof(MyView))
                {
                	string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_VERB_001.sql");
					// The embedded SQL's {APP_IDS} placeholder receives the caller's application
					// ids before the command runs.
					sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    
                    MyView[] arr = MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval );
					
					return arr;
                }
            }
	
		}
	}
}
