/*
 * Builds a per-application report cell from rows of an embedded SQL query, after filling the query
 * with the chosen application IDs and two image IDs. RetrieveMyView prepares and executes the
 * command, and ObjectFactory maps each result row to a MyView by column position.
 * ProcessApplications groups consecutive rows sharing an application ID into one reusable Cell,
 * reporting it through SetCell whenever the ID changes and once more after the last row. The query
 * has to return the rows of each application adjacently, or that application reaches SetCell more
 * than once.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;    

namespace BriveTor.ASM.Win2008Module.DEPREC8
{
    class DEP8_003 : RulePropertiesImplementation, IImageDeltaRule, IImageRule
    {
        public DEP8_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveMyView(tran, caller);

            if (views == null)
                return;

            // Null returns early. An empty array is skipped by the length test, so no empty cell
            // is ever reported.
            if (views != null && views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("file_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.LongType);
                microcell_fields.Add("target_path");
                microcell_fields.Add("imported_filename");
                // A single Microcell is reused across rows, with each of its fields reassigned by
                // name before every Add.
                Microcell m1 = new Microcell(microcell_fields);

                // Int32.MaxValue stands for "no application yet", so a first row with any other ID
                // starts a group. For IDs 3, 5, 5: row one opens 3, row two reports 3 and opens 5,
                // row three joins 5, and the final SetCell reports 5.
                int app_id = Int32.MaxValue;

                for (int i = 0; i < views.Length; ++i)
                {
                    MyView view = views[i];

                    // The conversion from int? throws InvalidOperationException if the application
                    // ID column is NULL.
                    int application_id = (int)view._application_id;
                    if (app_id != application_id)
                    {
                        // The first group creates the cell. Later groups first hand the finished
                        // cell to SetCell, then call Recycle on it and set RAG, so the previous
                        // application's rows are passed on before reuse.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, app_id,
                                Parent.Identifier, Identifier,
                                    cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle();
                        cell.RAG = rag;
                        app_id = application_id;
                    }

                    // Values are assigned by field name, so the microcell's field order may differ
                    // from the column order that ObjectFactory reads.
                    m1["file_name"] = view._filename;
                    m1["version"] = view._version;
                    m1["version_number"] = view._version_number;
                    m1["target_path"] = view._target_path;
                    m1["imported_filename"] = view._imported_filename;

                    cell.Add(m1);
                }

                // Flushes the final group, which no ID change inside the loop would report.
                caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public string _filename;
            public string _version;
            public string _target_path;
            public string _imported_filename;
            public string _imported_application_id;
            public long? _version_number = null;
            public int? _application_id = null;

            public MyView() { }

            /// <summary>
            /// Columns are consumed in fixed order: application ID, file name, target path,
            /// version, version number, imported file name. DBNull maps to null. Unboxing requires
            /// an exact int for the ID and an exact long for the version number, otherwise
            /// InvalidCastException is thrown.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView lMyView = new MyView();

                int index = 0;

                lMyView._application_id = ((aValues[index] == System.DBNull.Value) ? null : (int?)aValues[index]); index += 1;
                lMyView._filename = ((aValues[index] == System.DBNull.Value) ? null : (string)aValues[index]); index += 1;
                lMyView._target_path = ((aValues[index] == System.DBNull.Value) ? null : (string)aValues[index]); index += 1;
                lMyView._version = ((aValues[index] == System.DBNull.Value) ? null : (string)aValues[index]); index += 1;
                lMyView._version_number = ((aValues[index] == System.DBNull.Value) ? null : (long?)aValues[index]); index += 1;
                lMyView._imported_filename = ((aValues[index] == System.DBNull.Value) ? null : (string)aValues[index]); index += 1;
  
                return lMyView;
            }

            protected new static void BindParams(Transaction aTran)
            {

            }

            protected override void Marshal(Transaction aTran)
            {

            }

            protected override void Unmarshal(Transaction aTran)
            {

            }

            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {


                // The command must be created before its text and type are set on tran.Cmd.
                tran.CreateCommand();

                tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008Module.DEPREC.DEP_003.sql");
                // The SQL text is taken from an embedded resource, and each Replace swaps every
                // occurrence of its placeholder. Images[0] feeds PRE_OS_ID and Images[1] feeds
                // POST_OS_ID, so at least two images must be selected.
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{PRE_OS_ID}", caller.Images[0].Imageid.ToString());
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{POST_OS_ID}", caller.Images[1].Imageid.ToString());                                                                                                  
                
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Execution receives the caller's SQL callback and its poll interval, and the
                // resulting array or null is returned as is.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

        /// <summary>
        /// Fixed OS family names, independent of the caller and of the query.
        /// </summary>
        public string OSFamily
        {
            get
            {
                return "Windows 2000 Advanced Server";
            }
        }

        public string PreOSFamily
        {
            get
            {
                return "Windows Server 2008";
            }
        }
    }
}
