using System;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
	/// <summary>
	/// Reports each application's 16-bit entries as one cell, with one microcell per row and detail
	/// fixed to "DOS Application".
	/// </summary>
	class DosApplicationRule : RulePropertiesImplementation
	{
		public DosApplicationRule(RuleGroup rule_group)
			: base (rule_group)
		{}

		public override void ProcessApplications (Transaction tran, ReportDataGenerator caller)
		{
			// A null result ends processing with nothing reported, and an empty array sets no cell
			// either.
			MyView[] views = MyView.Retrieve16BitEntries(tran, caller);
			if (views == null)
				return;

			if (views.Length > 0)
			{
				CellFields f = new CellFields ();
				Cell c = null;

				CellFields subcell_fields = new CellFields ();
				subcell_fields.Add ("filename");
				subcell_fields.Add ("location");
				subcell_fields.Add ("version");
				subcell_fields.Add ("version_number", ValueTypeEnum.DATETOLONG);
				subcell_fields.Add ("detail");
				Microcell mc = new Microcell (subcell_fields);

				// int.MaxValue is a sentinel so the first row always opens a cell, which relies on
				// no real application id having that value.
				int old_app_id = int.MaxValue;
				foreach (MyView view in views)
				{
					// Rows must arrive grouped by application id, because an id that reappears
					// later is reported by a second SetCell call. A null id throws here.
					int cur_app_id = (int) view._application_id;
					// The previous application's cell is reported before Recycle clears it for the
					// next one, so swapping the two steps would lose those rows.
					if (old_app_id != cur_app_id)
					{
						// App change. Save current cell contents...
						if (c != null)
							caller.Report.SetCell(tran, old_app_id, Parent.Identifier, Identifier, c, caller);
						else
							c = new Cell (f);

						// ...and start a new cell
						c.Recycle();
						c.RAG = rag;
						old_app_id = cur_app_id;
					}

					mc["filename"]				 = view._filename;
					mc["location"]				 = view._targetpath;
					mc["version"]				 = view._version;
					mc["version_number"]		 = view._version_number;
					mc["detail"]				 = "DOS Application";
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
			public string _targetpath = null;
			public string _filename = null;
			public string _version = null;
			public long? _version_number = null;

			#region DataLayer implementation
			/// <summary>
			/// Columns are read by position: 0 application id, 1 target path, 2 filename, 3
			/// version, 4 version number. The script's SELECT order must match, and DBNull becomes
			/// null.
			/// </summary>
			protected static new MyView ObjectFactory (object[] aValues)
			{
				MyView view = new MyView ();		// Instantiate an empty view object.
				int i = 0;

				view._application_id	= aValues [i] != DBNull.Value ? (int?) aValues [i] : null;
				view._targetpath		= aValues [++i] != DBNull.Value ? (string) aValues [i] : null;
				view._filename			= aValues [++i] != DBNull.Value ? (string) aValues [i] : null;
				view._version			= aValues [++i] != DBNull.Value ? (string) aValues [i] : null;
				view._version_number	= aValues [++i] != DBNull.Value ? (long?) aValues [i] : null;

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

			public static MyView [] Retrieve16BitEntries (Transaction tran, ReportDataGenerator caller)
			{
				// Execute a sql script.
				tran.CreateCommand ();
				string sql = Resource.GetStringResource ("BriveTor.ASM.XenAppRuleModule.COMPAT.TDOS_001.sql");

				// The application id list is spliced into the SQL text rather than passed as a
				// parameter, so the script must contain {APP_IDS}.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				return AsynchExecuteAndConstructArray (tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
