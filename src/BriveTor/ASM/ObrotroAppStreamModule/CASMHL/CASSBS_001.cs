/*
 * Reports, for each application, the files returned by an embedded SQL query that is filtered by
 * the caller's application IDs and by a fixed list of API function names. MyView.RetrieveCplFiles
 * builds and runs that query. ProcessApplications then walks the rows, collects consecutive rows
 * with the same application id into one cell of filename, target_path and product_name, and writes
 * that cell with caller.Report.SetCell whenever the id changes and once more after the last row.
 */
using System;
using System.Text;
using System.Data;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
        
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASSBS_001 : RulePropertiesImplementation
    {	
	    /*-------------------------------------------------------------
		 * USED TO CONSTRUCT THE COLLECTION
		 -------------------------------------------------------------*/
	    public CASSBS_001(RuleGroup rule_group)
		    : base ( rule_group)
	    {
	    }

	    /*-------------------------------------------------------------
		 * THIS IS THE METHOD INVOKED BY THE HOST TO GENERATE RULE
		 * RESULTS.  IMPLEMENTED TO ADHERE TO HOST'S MANDATORY
		 * INTERFACES.
		-------------------------------------------------------------*/
        public override void ProcessApplications ( Transaction tran,
                ReportDataGenerator caller )
        {
            MyView[] arr = MyView.RetrieveCplFiles(tran, caller);


            if (arr == null)
                return;

            // An empty result writes nothing, not even an empty cell.
            if (arr.Length > 0)
            {
                CellFields   	cell_fields = new CellFields ();
                Cell        	cell        = null;

                CellFields viewfields = new CellFields();
                viewfields.Add("filename");
                viewfields.Add("target_path");
                viewfields.Add("product_name");
                Microcell mc = new Microcell(viewfields);
                // Int32.MaxValue acts as a sentinel so the first row starts a new group; at that
                // point cell is still null, so it is created instead of written.
                int last_id = Int32.MaxValue;
                int app_id;

                foreach (MyView view in arr)
                {
                    app_id = (int)view._application_id;
                    // Grouping depends on row order: ids 5, 5, 7 give one write for 5 when 7
                    // arrives and one for 7 after the loop, while 5, 7, 5 would write application
                    // 5 twice.
                    if (last_id != app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, last_id, Parent.Identifier, Identifier,
                                                  cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();
                        cell.RAG = rag;
                        last_id = app_id;
                        
                    }
                    // The same Microcell is refilled for each row before it is added to the cell.
                    mc["filename"] = view._long_filename;
                    mc["target_path"] = view._target_path;
                    mc["product_name"] = view._product_name;
                    
                    cell.Add(mc);

                }
                // This writes the last group, which the loop never writes because no later id
                // change follows it.
                caller.Report.SetCell(tran, last_id, Parent.Identifier, Identifier,
                                                  cell, caller);
                
            }
        }
        #region View
        private class MyView : View<MyView>
        {
              public String _long_filename;
              public Nullable<int> _application_id = null;
              public String _target_path;
              public String _product_name;

            public MyView()
            {}

              protected static MyView ObjectFactory (object[] aValues)
              {
                  MyView retrieved_fields = new MyView();
                  int iField = 0;

                  // Values are read by position, so the query must return application id, long
                  // file name, target path and product name in that order.
                  retrieved_fields._application_id = (aValues[iField] == DBNull.Value) ? null : (Nullable<int>)aValues[iField];
            
                  retrieved_fields._long_filename = (aValues[++iField] == DBNull.Value) ? null : (String)aValues[iField]; 
            
                  retrieved_fields._target_path = (aValues[++iField] == DBNull.Value) ? null : (String)aValues[iField]; 
             
                  retrieved_fields._product_name = (aValues[++iField] == DBNull.Value) ? null : (String)aValues[iField]; 
             
                  return retrieved_fields;
             }

              protected static void BindParams (Transaction aTran)
              {
                  return;
              }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }
            public static MyView[] RetrieveCplFiles 
                   (Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Each of these six names is expanded below into three variants, plain, W and A,
                // which gives 18 quoted entries.
                string[] api_calls = { "CreateAssemblyNameObject", "CreateAssemblyCache", "UninstallAssembly", 
									     "QueryAssemblyInfo", "CreateAssemblyCacheItem", "InstallAssembly",
										};
                StringBuilder sFunctions = new StringBuilder(100);
                for (int i = 0; i < api_calls.Length; i++)
                {
                    sFunctions.Append("'" + api_calls[i] + "',");
                    sFunctions.Append("'" + api_calls[i] + "W',");
                    // Only the final A variant leaves out the trailing comma, so the list ends in
                    // 'InstallAssembly','InstallAssemblyW','InstallAssemblyA' with nothing after
                    // it.
                    if (i == api_calls.Length - 1)
                        sFunctions.Append("'" + api_calls[i] + "A'");
                    else
                        sFunctions.Append("'" + api_calls[i] + "A',");
                }

                // Both placeholders are replaced by plain text substitution: {APP_IDS} with the
                // caller's id list and {API_CALLS} with the quoted, comma-separated names.
                string sSQL = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSBS_001.sql");
                sSQL = sSQL.Replace("{APP_IDS}",
                    caller.ApplicationIDs);
                sSQL = sSQL.Replace("{API_CALLS}",
                    sFunctions.ToString());

                tran.Cmd.CommandText = sSQL;

                tran.Cmd.CommandType = CommandType.Text;

                // Runs the command with the caller's polling callback and interval and returns the
                // rows as a MyView array.
                return AsynchExecuteAndConstructArray(tran,
                    caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion View
    }
}
