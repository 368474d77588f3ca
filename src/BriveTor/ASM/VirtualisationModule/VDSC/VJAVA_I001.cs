/*
 * Reports, per application, the rows returned by java_i001_view.RetrieveCplFiles. A null or empty
 * result reports nothing. Otherwise the rows are walked in order and grouped into one Cell per run
 * of equal application ids, with each row's file_name, file_path, file_version and uses_import
 * added as a Microcell. Each finished Cell goes to caller.Report.SetCell under Parent.Identifier
 * and Identifier, and the last one is sent after the loop.
 */
using System;
using System.Data.SqlClient;

namespace BriveTor.ASM.VirtualisationModule.VDSC
{
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.Common.RuleModules.Shared;

    [AppVVersion(AppVVersion.V0_23)]
    public sealed class VJAVA_I001 : RulePropertiesImplementation
    {
        #region Constructor
        
        public VJAVA_I001(RuleGroup rule_group)
            : base(rule_group)
        {
		}

        #endregion

        #region Overidden method

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            java_i001_view ji = new java_i001_view();
		    java_i001_view[] arr = java_i001_view.RetrieveCplFiles(tran, caller);

            // A null array returns before any cell exists, so SetCell is never called.
            if (arr == null)
            {
                return;
            }

            if (arr.Length > 0)
			{
                CellFields cell_fields = new CellFields();
				
                // Stays null until the first id change creates the one Cell that is reused for
                // every application.
                Cell cell = null;

                CellFields fields = new CellFields();
                fields.Add("file_name");
                fields.Add("file_path");
                fields.Add("file_version");
                fields.Add("uses_import");
                // A single Microcell serves every row, and its four fields are overwritten before
                // each cell.Add.
                Microcell micell = new Microcell(fields);
                // Sentinel for the previous id. Rows are compared only with the row before them,
                // so an application's rows must arrive together or that application is reported in
                // several cells.
                int cur_app_id = Int32.MaxValue;
                int app_id;
                foreach (java_i001_view java_rec in arr)
                {
                    app_id = java_rec._application_id.Value;
                    
                    // For ids 5, 5, 7, the first 5 creates the cell and the second 5 is added to
                    // it. At 7 the cell for 5 is sent, then recycled and its RAG reset for 7.
                    if(cur_app_id != app_id)
                    {
                        //send it away after an app has been analyzed.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, cur_app_id, Parent.Identifier, Identifier, cell, caller);
                        }             
                        else
                        {
                            cell = new Cell(cell_fields);
                        }   //create a new one to be used next.

                        cell.Recycle();
                        cell.RAG = rag;
                        cur_app_id = app_id;
                    } //create a new cell after it has been sent down.
                             
                    micell["file_name"] = java_rec._file_name;
                    micell["file_path"] = java_rec._file_path;
                    micell["file_version"] = java_rec._file_version;
                    micell["uses_import"] = java_rec._uses_import;

                    cell.Add(micell);
                } //using enumerator

                //send whatever is left over
                caller.Report.SetCell(tran, cur_app_id, Parent.Identifier, Identifier, cell, caller);
			}
		}
        #endregion

    }//end of class
}//end of namespace
