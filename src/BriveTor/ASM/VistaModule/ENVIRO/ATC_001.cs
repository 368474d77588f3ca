/*
 * Fetches file rows for the caller's applications using a SQL resource and turns each row into a
 * microcell holding filename, target path, content and type. Consecutive rows with the same
 * application id are gathered into one cell. When the id changes, the finished cell is written
 * through Report.SetCell, and the same Cell object is recycled for the next application. After the
 * loop the last group is written if it holds any microcells. Grouping is correct only when the
 * query returns rows for one application together.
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
    class ATC_001 : RulePropertiesImplementation
    {

        public ATC_001(RuleGroup rule_group) : base(rule_group)
        {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            ATC_001.MyView[] atc_files  = ATC_001.MyView.RetrieveFiles(tran, caller);             

            // A null result means no rows were retrieved, and nothing is reported.
            if (atc_files == null) return;
            // Store the Cell information for a single application
            if(atc_files.Length > 0)
            {
                // The cell carries no columns of its own; the data lives in the microcells.
                CellFields cellFields = new CellFields();
                Cell cell = null;

                CellFields microCellFields = new CellFields();
                microCellFields.Add("filename");
                microCellFields.Add("target_path");
                microCellFields.Add("content");
                microCellFields.Add("type");

                // One Microcell is reused for every row, with its four values overwritten before
                // each Add.
                Microcell microCell = new Microcell(microCellFields);

                // The int.MaxValue sentinel makes the first row register as a new application. For
                // example, with ids 5, 5, 7, the first 5 creates the cell, the second 5 is added
                // to it, and 7 writes the id-5 cell before starting over.
                int currentApp_Id = int.MaxValue;
                int application_id;
                foreach (ATC_001.MyView row in atc_files)
                {      
                    // Currently processing a different application
                    application_id = row._application_id.Value;
                    // On the first change cell is still null, so it is created and nothing is
                    // written. On later changes the previous application's cell is written first.
                    if (currentApp_Id != application_id)
                    {
                        // Store the previous application symantic cell for current rule                                                    
                        if (cell != null)
                            caller.Report.SetCell(tran, currentApp_Id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cellFields);

                        // Recycle runs after the previous cell has been written, so the shared
                        // object can start the next application.
                        cell.Recycle();
                        cell.RAG = this.rag;

                        currentApp_Id = application_id;
                    }

                    // Provide the values for one microcell
                    microCell["filename"] = row._filename;
                    microCell["target_path"] = row._path;
                    microCell["content"] = row._content;
                    microCell["type"] = row._type;

                    cell.Add(microCell);             
                }

                // Store the final application symantic cell for current rule
                if ((cell != null) && (cell.MicrocellCount>0))
                    caller.Report.SetCell(tran, currentApp_Id, this.Parent.Identifier, this.Identifier, cell, caller);                
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _filename;
            public string _path;
            public string _type;
            public string _content;

            public MyView() {}

            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView mv = new MyView();
                int index = 0;

                // Column order must match the resource query: application id, filename, path,
                // content, type. DBNull maps to null.
                mv._application_id = aValues[index] == DBNull.Value ? null : new int?((Int32)aValues[0]);
                mv._filename = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._path = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._content = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._type = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];

                return mv;
            }


            /// <summary>
            /// The query text is completed by string replacement, so no parameters are bound.
            /// </summary>
            protected static new void BindParams(Transaction aTran)
            {
                // Nothing to do here
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                // Not required as this class is read-only
            }

            protected override  void Unmarshal(Transaction aTran)
            {
                // Not required as this class is read-only
            }

            /// <summary>
            /// Loads the query from an embedded resource and replaces every {APP_IDS} placeholder
            /// with the caller's ApplicationIDs text before running it.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.ENVIRO.ATC_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the View helper with the caller's SQL-executing
                // callback and poll interval, and returns the rows as an array.
                return View<ATC_001.MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            } // RetrieveFiles
	
        }

    }
}
