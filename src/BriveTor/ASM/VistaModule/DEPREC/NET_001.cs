using System;

namespace BriveTor.ASM.VistaModule.DEPREC {
	using System.Data;
	using System.Text;
	using BriveTor.ASM.Common;
	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
	using BriveTor.ASM.Common.RuleModules;

	/// <summary>
	/// This Class Handles...
	/// <list type="bullet">
	/// <item><description>SSA_NET is not a rule per se but is a summary i.e. a table. This is a window into two rules combined: SSA_NET_001 – functions in a CPL file that are IPV6 incompatible and SSA_NET_002 – functions in a CPL file that are only available in Windows XP and later.</description></item>
	/// </list>
	///
	/// This class implements only one method i.e. ProcessApplications() the base class implements the rest
	///
	/// </summary>
	internal class NET_001 : RulePropertiesImplementation {

		public NET_001(RuleGroup rule_group) : base(rule_group) { }

		#region IRule implementation
        private class MyView : View<MyView>
        {
			public int? _application_id = null;
            public string _filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;
            /// <summary>
            /// Reads one result row by position, so the SQL must select application id, filename,
            /// target path, version, version number and function name in this order. A column of
            /// another type makes the cast throw.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int cIndex = 0;
                instance._application_id = (aValues[cIndex] == System.DBNull.Value) ? (int?)null : (int)aValues[cIndex];
                instance._filename = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                instance._target_path = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                instance._version = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                instance._version_number = (aValues[++cIndex] == System.DBNull.Value) ? (long?)null : (long)aValues[cIndex];
                instance._fname = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                return instance;
			}
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }
            public static MyView[] RetrieveCplFiles(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // Create string of the functions/APIs to look for
                string[] api_calls = { "FreeIprBuff", "IPAllocBuff", "IPFreeBuff", "LookupRouteInformation" };
				StringBuilder sb = new StringBuilder(100);
                // Each name is emitted in its plain, W and A form. Four names give 12 quoted
                // entries, e.g. 'FreeIprBuff','FreeIprBuffW','FreeIprBuffA',...
                for (int i = 0; i < api_calls.Length; i++)
                {
					sb.Append("'"+api_calls[i]+"',");
					sb.Append("'"+api_calls[i]+"W',");
                    // The last entry gets no comma, so the list can be dropped straight into
                    // {API_CALLS} without trimming.
                    if (i == api_calls.Length - 1)
					{
						sb.Append("'"+api_calls[i]+"A'");
                    }
                    else
					{
						sb.Append("'"+api_calls[i]+"A',");
					}
				}

                string cmd = Resource.GetStringResource(@"BriveTor.ASM.VistaModule.DEPREC.NET_001.sql");
                // Parameters
                cmd = cmd.Replace(@"{APP_IDS}", caller.ApplicationIDs);
                // The list is spliced into the SQL text, not bound, so the placeholder name must
                // match the resource.
                cmd = cmd.Replace(@"{API_CALLS}", sb.ToString());
                tran.Cmd.CommandText = cmd;
                tran.Cmd.CommandType = CommandType.Text;
                // execute the query and construct all the records as MyView instances and return an array of them
                return (MyView[])View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
            // Retrieve all CPL files for active apps on this image
            MyView[] rows = MyView.RetrieveCplFiles(tran, caller);
			if (rows == null)
				return;
			// Filtering by application
            // Construct another empty cell fields array as necessary
			// Since it is a one row per file matching module thus we create one record (and thus cell containing only one microcell column)
			// per application i.e.n our Cell's column name inside will be always "None"
			if (rows.Length > 0) {
				// Only reached with at least one row, so the final SetCell always has a cell. With
				// no rows nothing is reported.
				CellFields cellFields = new CellFields();
				Cell cell = null;
                
				// construct the microcell with all the column names
				CellFields microCellFields = new CellFields();
				// initialize file field Value objects appropriately
                microCellFields.Add("filename");
                microCellFields.Add("target_path");
                microCellFields.Add("version");
                microCellFields.Add("version_number", ValueTypeEnum.LongLong);
                microCellFields.Add("function_name");
				// create one Microcell that we will use for all row data
				Microcell microCell = new Microcell(microCellFields);

				// Sentinel so the first row starts a new cell. It assumes no application id equals
				// Int32.MaxValue, otherwise cell is null at the first Add.
				int currentAppId = Int32.MaxValue;
				// Rows must arrive grouped by application id, or one application gets several
				// SetCell calls.
				foreach (MyView row in rows) {
					// The cast throws when the query returns a null application id.
					int appId = (int)row._application_id;
					if (currentAppId != appId) {
						// The single Cell is reported for the previous application, then recycled
						// and reused for the next one.
						if (cell != null) {
							// Tell report about new cell for new app
							caller.Report.SetCell(tran, currentAppId, Parent.Identifier, Identifier, cell, caller);
						}
						else {
							cell = new Cell(cellFields);
						}
						// Recycle old cell
						cell.Recycle();
						// Set the RAG status of this Rule for this application in the cell
						cell.RAG = this.rag;
						currentAppId = appId;
					}
                    microCell["filename"] = row._filename;
                    microCell["target_path"] = row._target_path;
                    microCell["version"] = row._version;
                    microCell["version_number"] = row._version_number;
                    microCell["function_name"] = row._fname;
					// The same microCell instance is overwritten for every row before it is added.
					cell.Add(microCell);
				}
				// Tell report about new cell for new app
				caller.Report.SetCell(tran, currentAppId, Parent.Identifier, Identifier, cell, caller);
			}
		}
		#endregion
	}
}
