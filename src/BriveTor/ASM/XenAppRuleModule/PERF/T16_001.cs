/*
 * Reports, per application, the files that the embedded query returns as carrying a 16-bit
 * signature. MyView.Retrieve16BitEntries loads the query text, inserts the caller's application
 * ids and runs it asynchronously, with ObjectFactory turning each result row into a MyView.
 * ProcessApplications walks the rows in order and fills one reused Cell with a microcell per file.
 * It hands that cell to the report through SetCell each time the application id changes, and once
 * more after the last row.
 */
using System;
 using BriveTor.ASM.DataLayer.BaseLayer;
 using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
 using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
 using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
 using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
 using BriveTor.ASM.DataLayer;

namespace BriveTor.ASM.XenAppRuleModule.PERF
{
    /// <summary>
    /// Identify 16-bit executable files.
    /// </summary>
    internal class T16_001: RulePropertiesImplementation
    {
           public T16_001(RuleGroup rule_group):
               base(rule_group){}
           
        public override void ProcessApplications(Transaction tran, 
                                                 ReportDataGenerator caller) 
        {
            // A null result is handled like an empty one, so nothing is written to the report.
            T16_001.MyView[] files = T16_001.MyView.Retrieve16BitEntries(tran, caller);
            if (files == null) return;
            if (files.Length >  0)
            {
                // int.MaxValue is a starting value that no row id is expected to equal, so the
                // first row opens a cell. Rows for one application must arrive together, because a
                // return to an earlier id after a different one would call SetCell for that
                // application a second time.
                int last_appid = int.MaxValue; 
                int this_appid; 
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("filename");
                micro_cell_fields.Add("location");
                micro_cell_fields.Add("version");
                micro_cell_fields.Add("version_number", ValueTypeEnum.Long);
                micro_cell_fields.Add("detail");
                Microcell micro_cell = new Microcell(micro_cell_fields); 
                foreach (MyView file in files) {
                    // Every row needs an application id, because a null _application_id makes
                    // .Value throw InvalidOperationException.
                    this_appid = file._application_id.Value; 
                    // On each id change the finished cell of the previous application is written,
                    // and the same Cell instance is then recycled for the new one. On the first
                    // row there is nothing to write yet, so the cell is created instead.
                    if (last_appid != this_appid) {
                        if (cell != null) {
                            caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                        }
                        else {
                            cell = new Cell(cell_fields);
                        }
                        cell.Recycle(); 
                        cell.RAG = rag;
                        last_appid = this_appid;
                    }
                    micro_cell["filename"] = file._filename;
                    micro_cell["location"] = file._targetpath;
                    micro_cell["version"] = file._version;
                    micro_cell["version_number"] = file._version_number;
                    micro_cell["detail"] = "16 Bit Signature";
                    cell.Add(micro_cell); 
                }
                // Writes the last application's cell. The Length check above ensures at least one
                // row ran through the loop, so cell is set here.
                caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
            }
        }


        internal class MyView: View<MyView>
        {
           public string _targetpath; 
           public string _filename; 
           public string _version; 
           public int? _application_id= null; 
           public long? _version_number = null; 
    
           public MyView () { } 
                            
           /// <summary>
           /// Columns are read by position: application id (0), target path (1), file name (2),
           /// version (3) and version number (4). The pre-increment in each condition moves to the
           /// next column, and the branch then reads that same index. DBNull becomes null.
           /// </summary>
           protected static MyView ObjectFactory(object [] aValues)
           {
               MyView retval = new MyView();
               int column_offset = 0;
              
               if (aValues[column_offset] != DBNull.Value)
                   retval._application_id = (int) aValues[column_offset];
               retval._targetpath = (aValues[++column_offset] == DBNull.Value ? null :(string) aValues[column_offset]);
               retval._filename = (aValues[++column_offset] == DBNull.Value ? null :(string) aValues[column_offset]);
               retval._version = (aValues[++column_offset] == DBNull.Value ? null :(string) aValues[column_offset]);
               if (aValues[++column_offset] != DBNull.Value)
                   retval._version_number = (long) aValues[column_offset];
               return retval;
            }
            
           protected static void BindParams(Transaction aTran)
            {
            }
           protected override void Marshal(Transaction aTran)
            {
            }

           protected override void Unmarshal(Transaction aTran) 
            {
            }
           /// <summary>
           /// Puts caller.ApplicationIDs in place of {APP_IDS} in the embedded SQL text.
           /// AsynchExecuteAndConstructArray then runs the command with the caller's callback and
           /// poll interval and builds one MyView per row.
           /// </summary>
           public static MyView[] Retrieve16BitEntries(Transaction tran, ReportDataGenerator caller){
                tran.CreateCommand(); // create or clear a command
                string sql_string  = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERF.T16_001.sql"); 
                sql_string = sql_string.Replace("{APP_IDS}", caller.ApplicationIDs); 
                tran.Cmd.CommandText = sql_string;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
           }
        }
   }

}
