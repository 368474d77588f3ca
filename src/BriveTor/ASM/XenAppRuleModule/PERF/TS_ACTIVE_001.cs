using System;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.PERF
{
	/// <summary>
	/// Reports each application's active-session measurements as one cell, with one microcell per
	/// row and the amber and red thresholds beside each value.
	/// </summary>
	class TS_ACTIVE_001 : RulePropertiesImplementation
	{
		public TS_ACTIVE_001(RuleGroup rule_group)
			: base (rule_group)
		{}

		public override void ProcessApplications (Transaction tran, ReportDataGenerator caller)
		{
			MyView [] views = MyView.Retrieve (tran, caller);
			if (views == null)
				return;

			if (views.Length > 0)
			{
				CellFields f = new CellFields ();
				Cell c = null;

				CellFields subcell_fields = new CellFields ();
				subcell_fields.Add ("from");
				subcell_fields.Add ("to");
				subcell_fields.Add ("active_sessions");
				subcell_fields.Add ("measure");
				subcell_fields.Add ("performance_rag");
				subcell_fields.Add ("amber_threshold");
				subcell_fields.Add ("red_threshold");
				Microcell mc = new Microcell (subcell_fields);

				// int.MaxValue is a sentinel so the first row always opens a cell, which assumes
				// no real application id equals it.
				int old_app_id = int.MaxValue;
				foreach (MyView view in views)
				{
					// Rows must be grouped by application id, because an id that appears again
					// later gets a second SetCell call. A null id throws.
					int cur_app_id = (int) view._application_id;
					// The finished cell is reported before Recycle empties it for the next
					// application.
					if (old_app_id != cur_app_id)
					{
						// App change. Save current cell contents...
						if (c != null)
							caller.Report.SetCell(tran, old_app_id, Parent.Identifier, Identifier, c, caller);
						else
							c = new Cell (f);

						// ...and start a new cell
						c.Recycle();
						// The cell's RAG stays GREEN for every application, and each row's own
						// rating travels only in performance_rag.
						c.RAG = RAG.GREEN;
						old_app_id = cur_app_id;
					}

					// "u" gives the universal sortable pattern yyyy-MM-dd HH:mm:ssZ and does not
					// convert the time zone.
					mc["from"]					 = view._from.ToString("u");
					mc["to"]					 = view._to.ToString ("u");
					mc["active_sessions"]		 = view._value.ToString ("g");
					mc["measure"]				 = view._measure;
					mc["performance_rag"]		 = view._rag;
					mc["amber_threshold"]        = view._amber.ToString();
					mc["red_threshold"]          = view._red.ToString();
					c.Add (mc);
				}

				// Log anything that is left over.
				caller.Report.SetCell (tran, old_app_id, Parent.Identifier, Identifier, c, caller);
			}
		}

		// Recordset wrapper
		internal class MyView : View <MyView>
		{
			// Container vars
			public int? _application_id = null;
			public DateTime _from = DateTime.MinValue;
			public DateTime _to = DateTime.MinValue;
			public int _value;
			public string _measure;
			public string _rag = "";
            public int _amber;
            public int _red;

			#region DataLayer implementation
			/// <summary>
			/// Columns are read by position: 0 application id, 1 from, 2 to, 3 value, 4 measure, 5
			/// rag, 6 amber, 7 red. The script's SELECT must keep this order.
			/// </summary>
			protected static new MyView ObjectFactory (object[] aValues)
			{
				MyView view = new MyView ();		// Instantiate an empty view object.
				int i = 0;

				view._application_id	= aValues [i] != DBNull.Value ? (int?) aValues [i] : null;
				view._from				= aValues [++i] != DBNull.Value ? (System.DateTime) aValues [i] : DateTime.MinValue;
				view._to				= aValues [++i] != DBNull.Value ? (DateTime) aValues [i] : DateTime.MinValue;
				// The column must come back boxed as long. The narrowing to int is unchecked by
				// default, so 3000000000 would become -1294967296, and DBNull gives 0.
				view._value				= aValues [++i] != DBNull.Value ? (int) ((long) aValues [i]) : 0;
				view._measure			= aValues [++i] != DBNull.Value ? (string) aValues [i] : null;
				view._rag				= aValues [++i] != DBNull.Value ? (string) aValues [i] : null;
                // Amber and red have no DBNull fallback, so a null in either column throws and the
                // script must always return both as int.
                view._amber             = ((int?)aValues[++i]).Value;
                view._red               = ((int?)aValues[++i]).Value;

				return view;
			}

			protected static new void BindParams (Transaction aTran)
			{
				// Called by a view that wants to retrieve sql parameters from:
				// (a) the current row if aTran.Cmd.CommandType is CommandType.StoredProcedure or,
				// (b) the Parameters collection if aTran.Cmd.CommandType is CommandType.Text.
			}

			// Called to marshal an instance into an "in" message (from client to server).  The "in" arguments are set as
			// parameters on aTran.Cmd and then the sproc is executed.
			protected override void Marshal (Transaction aTran)
			{}

			// Called to unmarshal an instance from an "out" message (from server to client).  The "out" arguments are retrieved
			// from the "out" and "retval" members of aTran.Cmd.Parameters and are assigned to this instance's properties.
			protected override void Unmarshal (Transaction aTran)
			{}
			#endregion

			public static MyView [] Retrieve (Transaction tran, ReportDataGenerator caller)
			{
				// Execute a sql script.
				tran.CreateCommand ();
				string sql = Resource.GetStringResource ("BriveTor.ASM.XenAppRuleModule.PERF.TS_ACTIVE_001.sql");

				// Application ids are spliced into the SQL text, so the script must contain
				// {APP_IDS}.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				return AsynchExecuteAndConstructArray (tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
