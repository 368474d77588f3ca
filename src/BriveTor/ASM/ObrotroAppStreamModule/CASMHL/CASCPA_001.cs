/*
 * Reports, for each application, the target path, long filename, version text and version number
 * of files returned by an embedded SQL query. MyView.RetrieveCplFiles builds the query from the
 * caller's application id list and runs it asynchronously, giving back MyView rows, or null when
 * cancelled. ProcessApplications groups consecutive rows by application id into microcells of one
 * Cell. It writes each group through caller.Report.SetCell when the id changes, and the last group
 * after the loop.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using RuleModules = BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASCPA_001 : RuleModules.RulePropertiesImplementation
    {
        // Types
        private class MyView : View<MyView>
        {
            // Fields

            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;

            // Methods

            public MyView() : base() { }

            /// <summary>
            /// Fills six fields by position: application id, long filename, target path, version,
            /// version number, fname. A present id must unbox as Int32 and a present version number
            /// as Int64, or InvalidCastException is thrown.
            /// </summary>
            static protected MyView ObjectFactory(Object[] aValues)
            {
                MyView iao_MyView = new MyView();

                Int32 i = 0;

                iao_MyView._application_id = aValues[i] == DBNull.Value ? (Int32?)null : (Int32)aValues[i]; i++;

                iao_MyView._long_filename = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                iao_MyView._target_path = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                iao_MyView._version = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                iao_MyView._version_number = aValues[i] == DBNull.Value ? (Int64?)null : (Int64)aValues[i]; i++;

                iao_MyView._fname = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                return iao_MyView;
            }

            /// <summary>
            /// There are no parameters to bind or marshal, because the application ids are placed
            /// directly in the query text.
            /// </summary>
            static protected void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            { return; }

            protected override void Unmarshal(Transaction aTran)
            { return; }

            public static MyView[] RetrieveCplFiles(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
            {
                // Must come first: the next line writes to tran.Cmd, which this call sets up.
                tran.CreateCommand();

                // Loads the query and replaces each {APP_IDS} token with the caller's id list in
                // one expression.
                tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASCPA_001.sql").Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the query through the View base helper, polling the caller's callback at
                // its interval while the query runs.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        public CASCPA_001(RuleGroup rule_group)
            : base(rule_group)
        { }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            CASCPA_001.MyView[] appsref;

            appsref = CASCPA_001.MyView.RetrieveCplFiles(tran, caller);

            //note that appsref might be null in the event of a cancelled operation
            if (appsref == null) return;

            if (appsref.Length > 0)
            {

                CellFields cell_fields_def;
                Cell current_cell;

                //define the report structure
                cell_fields_def = new CellFields();


                //define microcell structure
                Microcell mc;
                CellFields mc_cf;
                mc_cf = new CellFields();
                mc_cf.Add("target_path");
                mc_cf.Add("filename");
                mc_cf.Add("file_version");
                // version_number is declared with ValueTypeEnum.Integer and receives the nullable
                // Int64 read from the row, while the other fields keep the default type.
                mc_cf.Add("version_number", ValueTypeEnum.Integer);

                mc = new Microcell(mc_cf);

                //store application id out of loop
                Int32 cur_app_id;
                Int32 tmp_id;
                // Sentinel the first row differs from, so it opens the first group. Rows of one
                // application must be adjacent, or SetCell is called for it more than once.
                cur_app_id = System.Int32.MaxValue;

                current_cell = null;

                foreach (MyView file_rec in appsref)
                {
                    // flush results when dealing with a new application
                    tmp_id = (Int32)file_rec._application_id;
                    // Example with ids 4, 4, 8: row one creates the cell, row two adds to it, row
                    // three writes both rows for 4, and 8's row is left for the write after the
                    // loop.
                    if (cur_app_id != tmp_id)
                    {
                        // Is this the first row?

                        if (current_cell != null)
                        {
                            caller.Report.SetCell(
                                tran,
                                cur_app_id,
                                this.Parent.Identifier,
                                this.Identifier,
                                current_cell,
                                caller
                            );
                        }
                        else
                        {
                            // Built once with an empty field definition. The file details are
                            // carried only by the microcells.
                            current_cell = new Cell(cell_fields_def);
                        }

                        // Runs on the new cell and after each write alike, reusing one Cell before
                        // RAG takes the inherited rag value.
                        current_cell.Recycle();
                        current_cell.RAG = rag;
                        cur_app_id = tmp_id;
                    }

                    // Microcell names differ from MyView fields: filename takes _long_filename and
                    // file_version takes _version.
                    mc["target_path"] = file_rec._target_path;
                    mc["filename"] = file_rec._long_filename;
                    mc["file_version"] = file_rec._version;
                    mc["version_number"] = file_rec._version_number;

                    // The same Microcell is refilled and added for each row.
                    current_cell.Add(mc);
                }

                // The array is non-empty here, so the loop has created the cell and filled it with
                // the last application's rows, and this call writes them.
                caller.Report.SetCell(
                    tran,
                    cur_app_id,
                    this.Parent.Identifier,
                    this.Identifier,
                    current_cell,
                    caller
                );
            }
        }
    }
}
