/*
 * Reports file rows for the five RPC server functions named in RetrieveRPCFiles, limited to
 * applications that first pass a registry prefilter. PreView.RetrieveInitRPC selects application
 * ids from msi_registry whose key or value contains PORT, within caller.ApplicationIDs.
 * ProcessApplications joins those ids into a comma-separated filter for the shared RPC_00X.sql
 * template, then groups the returned rows by application id into cells exactly as RPC_001 does,
 * setting one cell per consecutive run of ids.
 */
using System;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.XPModule.SECURT
{
	#region RPC_002 class

	/// <summary>
	/// This class determines all of the RPC servers
	/// </summary>
	internal class RPC_002 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
	{     
		#region Constructors

		public RPC_002(RuleGroup rule_group)
			: base(rule_group)
		{
		}

		#endregion
		#region Overrides 

		/// <summary>
		/// Has two stages: the registry prefilter narrows the application set, and only the ids
		/// that pass it are put into the file query.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            PreView[] pa = PreView.RetrieveInitRPC(tran, caller);

            if (pa == null)
                return;

            // The capacity allows about 13 characters per id plus separator, for example 52 for
            // three ids; it is only an initial size.
            StringBuilder sb_app_ids = new StringBuilder((pa.Length + 1) * 13); // leave space for separators
            bool f_first = true;

            // An application id appears once for each matching registry row, so the list can
            // repeat ids; repeated values in an SQL IN list match the same rows as a single one.
            foreach (PreView item in pa)
            {
                if (!f_first)
                    sb_app_ids.Append(", ");

                // Value throws if a registry row has a NULL application_id.
                sb_app_ids.Append(item._application_id.Value.ToString());
                f_first = false;
            }

            // An empty prefilter result leaves the builder empty, and the method returns without
            // querying files or setting any cell.
            if (sb_app_ids.Length == 0)
                return;

			// The file query here is filtered by the prefiltered id list rather than by
			// caller.ApplicationIDs.
			MyView[] mv = MyView.RetrieveRPCFiles(tran, sb_app_ids.ToString(), caller);

            if (mv == null)
                return;

			if (mv.Length > 0)
			{
                CellFields fields = new CellFields();
                Cell cell = null;
                CellFields fields2 = new CellFields();
                fields2.Add("filename");
                fields2.Add("target_path");
                fields2.Add("version");
                fields2.Add("version_number", ValueTypeEnum.VALUE_TYPE_LONG);
                fields2.Add("function_name");

				/* create reusable cell that we'll base cells on for every file */
				Microcell microcell = new Microcell(fields2);

				int last_application_id = int.MaxValue;

				foreach (MyView dir in mv)
				{
					int application_id = dir._application_id.Value;

					if (last_application_id != application_id)
					{
						/* Application changed */
						if (cell != null)
							/* It's not the first application - set the cell */
							caller.Report.SetCell(tran, last_application_id,
								((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier,
								Identifier, cell, caller);
						else
                            cell = new Cell(fields);

						/* Get or create a new cell view appropriate to this application. */
						cell.Recycle();
						cell.RAG = rag;

						last_application_id = application_id;
					}

					microcell["filename"] = dir._long_filename;
					microcell["target_path"] = dir._target_path;
					microcell["version"] = dir._version;
					microcell["version_number"] = dir._version_number;
                    microcell["function_name"] = dir._fname;
					
					/* Add the attrs to the cell. */
					cell.Add(microcell);                    
				}

				/* Sorry, but we have to do the last one! */
				caller.Report.SetCell(tran, last_application_id,
					((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier,
					Identifier, cell, caller);
                
			}
		}

		#endregion Overrides        

        // prefiltering
        private class PreView : View<PreView>
        {
            public int? _application_id;

            #region Protected instance methods

            protected static PreView ObjectFactory(object[] aValues)
            {
                PreView v = new PreView();
                // Reads only column 0, the single column selected by RetrieveInitRPC.
                v._application_id = (aValues[0] != DBNull.Value) ? new Nullable<int>((int)aValues[0]) : null;

                return v;
            }


            protected static void BindParams(Transaction aTran)
            {
                // no WHERE clause
            }

            protected override void Marshal(Transaction aTran)
            {

            }

            protected override void Unmarshal(Transaction aTran)
            {

            }

            #endregion

            #region Public class methods

            /// <summary>
            /// The query is assembled in code rather than loaded from a resource, with the caller's
            /// ids inserted as text.
            /// </summary>
            public static PreView[] RetrieveInitRPC(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                StringBuilder qry = new StringBuilder(100);
                // we need only applications that have "PORT" string in registry
                qry.Append("SELECT r.[application_id]  FROM [dbo].[msi_registry] AS r");
  
                // Only the key match is given an explicit case-insensitive collation; the value
                // match uses the column's own collation, so its case sensitivity depends on the
                // database.
                qry.Append(" WHERE ((r.[key] LIKE '%PORT%' COLLATE Latin1_General_CI_AS) OR (r.[value] LIKE '%PORT%'))");
                
                // The unqualified application_id refers to the same msi_registry column as
                // r.[application_id], since it is the only table in the query.
                qry.AppendFormat(" AND application_id IN ({0})", caller.ApplicationIDs);

                tran.Cmd.CommandText = qry.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval, null);
            }

            #endregion
        }

		private class MyView : View<MyView>
		{
            public int? _application_id;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number;
            // function name
            public string _fname;

			#region Protected instance methods

			/// <summary>
			/// Its column order must match the shared RPC_00X.sql select list, the same six
			/// positions read by RPC_001's row type.
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
                int j = 0;

                MyView v = new MyView();
                v._application_id = (aValues[j] != DBNull.Value) ? new Nullable<int>((int) aValues[j]) : null;
                v._long_filename = (aValues[++j] != DBNull.Value) ? (string) aValues[j] : null;
                v._target_path = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
                v._version = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
                v._version_number = (aValues[++j] != DBNull.Value) ? new Nullable<long>((long)aValues[j]) : null;          
                v._fname = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
               
				return v;
			}
            

			protected static void BindParams(Transaction aTran)
			{
				// no WHERE clause
			}

			protected override void Marshal(Transaction aTran)
			{
				
			}

			protected override void Unmarshal(Transaction aTran)
			{
				
			}
		
			#endregion

			#region Public class methods

            /// <summary>
            /// apps_filter is the id list built by ProcessApplications and replaces the {APP_IDS}
            /// placeholder instead of caller.ApplicationIDs.
            /// </summary>
            public static MyView[] RetrieveRPCFiles(Transaction tran, string apps_filter, ReportDataGenerator caller)
            {
                // An empty filter returns an empty array without creating a command, so an empty
                // IN list is never sent.
                if (apps_filter.Length == 0)
                    return new MyView[] {};

                tran.CreateCommand();               
                
                // These five names expand to fifteen quoted entries, since each gets plain, W and
                // A forms.
                string[] win_api = {"RpcServerListen","RpcServerRegisterIfEx","RpcServerRegisterIf", 
                                       "RpcServerRegisterIf2", "RpcServerInqBindings"  };

                StringBuilder sb = new StringBuilder(100);
                for (int i = 0; i < win_api.Length; i++)
                {
                    sb.Append("'" + win_api[i] + "',");
                    sb.Append("'" + win_api[i] + "W',");
                    if (i == win_api.Length - 1)
                        sb.Append("'" + win_api[i] + "A'");
                    else
                        sb.Append("'" + win_api[i] + "A',");
                     
                }

                string query = Resource.GetStringResource("BriveTor.ASM.XPModule.SECURT.RPC_00X.sql");

                query = query.Replace("{APP_IDS}", apps_filter);
                query = query.Replace("{API_CALLS}", sb.ToString());

                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval, null);
            }

			#endregion
		}
	}
	#endregion
}        
