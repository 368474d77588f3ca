using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
	///<summary>
	/// This is the IIS DLL &amp; vbs
	///</summary>
	internal class W2K8R2_IIS_003 : RulePropertiesImplementation
	{
        public W2K8R2_IIS_003(RuleGroup rule_group) : base(rule_group) { }

		/// <summary>
		/// This is the IIS DLL &amp; vbs
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// Sets one cell per application; an empty result sets no cell at all.
			MyView[] rs = MyView.RetrieveMyView(tran, caller);
			if (rs == null) return;

			if (rs != null && rs.Length > 0)
			{
				CellFields cf = new CellFields();
				Cell c = null;
				CellFields cf2 = new CellFields();
				cf2.Add("source");
				cf2.Add("type");
                cf2.Add("target");
                cf2.Add("action");
				Microcell mc = new Microcell(cf2);
				// Sentinel value, so the first row always starts a new group.
				int _app_id = int.MaxValue;
				foreach (MyView my_rs in rs)
				{
					// A row with a null application id throws here.
					int _aid = my_rs._application_id.Value;
					// Rows must arrive grouped by application id. The cell is flushed whenever the
					// id changes, so an id split across the result would reach SetCell more than
					// once.
					if (_app_id != _aid)
					{
						if (c != null)
							caller.Report.SetCell(tran, _app_id, this.Parent.Identifier, this.Identifier, c, caller);
						else
							//only the first time
							c = new Cell(cf);
						//recycling isn't needed here, but retain for consistency
						c.Recycle();
						c.RAG = this.rag;
						_app_id = _aid;
					}
					mc["source"] = my_rs._source;
					mc["type"] = my_rs._type;
					mc["action"] = my_rs._action;
					mc["target"] = my_rs._target;
					c.Add(mc);
				}
				// Flushes the last application's rows, which no id change inside the loop ever
				// does.
				caller.Report.SetCell(tran, _app_id, this.Parent.Identifier, this.Identifier, c, caller);
			}
		}
				

		internal class MyView : View<MyView>
		{
			public int? _application_id = null;
            public string _source;
            public int? _type = null;
            public string _target;
			public string _action;
						/// <summary>
			/// Purpose : This method is the object factory for the object MyView
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView inst = new MyView();
				int i = 0;
				
				// The query must return five columns in this order: application id, source, type,
				// target, action. DBNull becomes null in each.
				inst._application_id = (aValues[i]) != System.DBNull.Value ? (int?)aValues[0] : null;
                inst._source = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
                int? _type;
                // Unboxing to int? succeeds only for a boxed int, so a type column of any other
                // numeric type throws here.
                _type = (aValues[++i]) != System.DBNull.Value ? (int?)aValues[i] : null;
                inst._type = _type;
				inst._target = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
				inst._action = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
				return inst;
			}

			/// <summary>
			/// Purpose : This method binds the parameters for the sql query
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
                
            }

			/// <summary>
			/// Purpose : This method is used to persist data into the database
			/// </summary>
			protected override void Marshal(Transaction aTran)
			{
                
			}

			/// <summary>
			/// Purpose : This method read the data from the database into the business rule object members
			/// </summary>
			protected override void Unmarshal(Transaction aTran)
			{
                                }
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
			{
				// Only one thread at a time builds and runs this query.
				lock (typeof(MyView))
				{
					tran.CreateCommand();
					string cmd_string;
					cmd_string = Resource.GetStringResource(
						"BriveTor.ASM.Win2008R2.ENVIRO.IIS_003.sql");
					// The application id list is spliced into the SQL text rather than bound as a
					// parameter.
					cmd_string = cmd_string.Replace("{APP_IDS}", caller.ApplicationIDs);
					tran.Cmd.CommandText = cmd_string;
					tran.Cmd.CommandType = System.Data.CommandType.Text;
					return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
				}
			}
		}
	}
}
