/*
 * Fetches version details of files for the caller's applications through a SQL resource and
 * reports them as one cell per application. Each row becomes a microcell of filename, target path,
 * version text, numeric version and atl_filename. Consecutive rows with the same application id
 * share a cell, which is written through Report.SetCell when the id changes. The same Cell and
 * Microcell objects are reused throughout, so each Add happens after that row's values are set.
 * The last group is written after the loop.
 */
using System;

using BriveTor.ASM.VistaModule.ENVIRO;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VistaModule.ENVIRO
{
    class VDEPNX_001 : RulePropertiesImplementation
    {

        public VDEPNX_001(RuleGroup rule_group) : base(rule_group)
        {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            VDEPNX_001.MyView[] cpl_files = VDEPNX_001.MyView.RetrieveCplFiles(tran, caller);

            // A null result means nothing was retrieved, so no cell is written.
            if (cpl_files == null) return;
            // Store the Cell information for a single application
            if (cpl_files.Length > 0)
            {
                // The cell has no columns of its own; every value goes into microcells.
                CellFields cellFields = new CellFields();
                Cell cell = null;

                CellFields microCellFields = new CellFields();
                microCellFields.Add("filename");
                microCellFields.Add("target_path");
                microCellFields.Add("version");
                // Typed as Int64 so it can hold the long? version number read by ObjectFactory.
                microCellFields.Add("version_number", ValueTypeEnum.Int64);
                microCellFields.Add("atl_filename");

                Microcell microCell = new Microcell(microCellFields);

                // The int.MaxValue sentinel makes the first row register as a new application,
                // which creates the cell. For example, with ids 3, 3, 9, the cell for 3 is written
                // when 9 arrives, and the cell for 9 is written after the loop.
                int currentApp_Id = int.MaxValue;
                int application_id;
                foreach (VDEPNX_001.MyView row in cpl_files)
                {
                    // Currently processing a different application
                    application_id = row._application_id.Value;
                    // On the first change cell is null, so it is created without anything being
                    // written. Each later change writes the previous application's cell before
                    // Recycle clears the way for the next.
                    if (currentApp_Id != application_id)
                    {
                        // Store the previous application symantic cell for current rule                                                    
                        if (cell != null)
                            caller.Report.SetCell(tran, currentApp_Id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cellFields);

                        cell.Recycle();
                        cell.RAG = this.rag;

                        currentApp_Id = application_id;
                    }

                    // Provide the values for one microcell
                    microCell["filename"] = row._long_filename;
                    microCell["target_path"] = row._target_path;
                    microCell["version"] = row._version;
                    microCell["version_number"] = row._version_number;
                    // atl_filename comes from the last query column, read into _fname.
                    microCell["atl_filename"] = row._fname;

                    // Values are copied into the shared microcell immediately before each Add, so
                    // every row's data is set before it is stored.
                    cell.Add(microCell);
                }

                // Store the final application symantic cell for current rule                
                caller.Report.SetCell(tran, currentApp_Id, this.Parent.Identifier, this.Identifier, cell, caller);               
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _long_filename;
            public string _target_path;
            public long? _version_number = default(long?);
            public string _version;
            public string _fname;

            public MyView(){}

            /// <summary>
            /// Column order must match the resource query: application id, long filename, target
            /// path, version, version number, fname. DBNull becomes null.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView mv = new MyView();
                int index = 0;

                mv._application_id = aValues[index] == DBNull.Value ? null : new int?((Int32)aValues[0]);
                mv._long_filename = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._target_path = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._version = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._version_number = aValues[++index] == DBNull.Value ? null : new long?((Int64)aValues[index]);
                mv._fname = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];

                return mv;

            }


            /// <summary>
            /// Values are spliced into the query text, so there are no parameters to bind.
            /// </summary>
            protected static new void BindParams(Transaction aTran)
            {
                // Nothing to do here
                return;
            }

            /// <summary>
            /// Rows are only read, so Marshal and Unmarshal have nothing to do.
            /// </summary>
            protected override void Marshal(Transaction aTran)
            {
                // Not required as this class is read-only
            }

            protected override void Unmarshal(Transaction aTran)
            {
                // Not required as this class is read-only
            }



            /// <summary>
            /// Loads the embedded query and replaces every {APP_IDS} placeholder with the caller's
            /// ApplicationIDs before running it.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.ENVIRO.VDEPNX_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the View helper with the caller's SQL-executing
                // callback and poll interval, and returns the rows as an array.
                return View<VDEPNX_001.MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            } // RetrieveCplFiles

        }

    }
}
