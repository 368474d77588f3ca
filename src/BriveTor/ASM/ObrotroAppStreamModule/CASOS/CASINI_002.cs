/*
 * Scans the stored binary contents of application files for hard-coded drive-letter and UNC paths
 * and records each match in a report cell for that application. ProcessApplications gets its rows
 * from BinaryView.RetrieveBinaryView, decodes each row's bytes as ASCII and runs one regex over
 * the text. Matches are grouped by application id. A cell is written with SetCell only when the id
 * changes, and once more at the end. Rows for one application therefore need to arrive
 * consecutively, or that application gets more than one SetCell call.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.ObrotroAppStreamModule.CASOS
{
    public class CASINI_002 : RulePropertiesImplementation
    {
        public CASINI_002(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {

        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            BinaryView[] ary = BinaryView.RetrieveBinaryView(tran, caller);
            if (ary == null) return; // user cancelled or kill flag

            CellFields cell_fields = new CellFields();
            Cell cell = null;

            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("filename");
            microcell_fields.Add("target_path");
            microcell_fields.Add("filesize", ValueTypeEnum.NUMERIC_FLOAT);
            microcell_fields.Add("hard_coded_entries");
            Microcell target = new Microcell(microcell_fields);

            // Starting at int.MaxValue makes the first match differ from the previous id, so the
            // cell gets set up before any row is added.
            int prev_app_id = int.MaxValue;
            string text = "";
            MatchCollection MyMatchCollection;
            int curr_app_id;

            foreach (BinaryView view in ary)
            {
                if((null != view._binary))
                {
                    // ASCII decoding turns every byte above 127 into '?', so only 7-bit text can
                    // take part in a match.
                    text = ASCIIEncoding.ASCII.GetString(view._binary);

                    //Find entries using explicit drive letters or UNC paths
                    MyMatchCollection = Regex.Matches(text, @"(\w:\\.*)|(\\\\[0-9]*\.[0-9]*\.[0-9]*\.[0-9]*\\*)|(\\\\.*\\*)|(\w:\\Documents and Settings\\.*)|(\w:\\Program Files\\.*)");
                    if (MyMatchCollection != null && MyMatchCollection.Count > 0)
                    {
                        foreach (Match MyMatch in MyMatchCollection)
                        {
                            // Value throws InvalidOperationException if the row has no application
                            // id.
                            curr_app_id = view._application_id.Value;
                            if (prev_app_id != curr_app_id)
                            {
                                // On the first id change there is no cell yet, so one is created.
                                // On later changes the finished cell is stored under the previous
                                // id before the cell is reused.
                                if (null != cell) caller.Report.SetCell(tran, prev_app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
                                else cell = new Cell(cell_fields);
                                cell.Recycle();
                                cell.RAG = rag;
                                prev_app_id = curr_app_id;
                            }

                            target["filename"] = view._filename;
                            target["target_path"] = view._target_path;
                            // A row with a null filesize throws here, but only when that row has
                            // at least one match.
                            target["filesize"] = view._filesize.Value;
                            target["hard_coded_entries"] = MyMatch.Value;

                            cell.Add(target);
                        }
                    }
                }
                
            }
            // Stores the last application's cell, which no id change inside the loop would ever
            // flush.
            if (null != cell) caller.Report.SetCell(tran, prev_app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
        }

        internal class BinaryView : View<BinaryView>
        {
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                BinaryView[] aoBinView;
                // The lock covers creating the command, setting its text and running it, so
                // concurrent calls cannot overwrite each other's tran.Cmd.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();
                    string Sql0 = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASOS.CASINI_002.sql");
                    // The application id list is spliced into the SQL text at the {APP_IDS}
                    // placeholder, not bound as a parameter.
                    tran.Cmd.CommandText = Sql0.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    aoBinView = View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }

                return aoBinView;
            }
            public String _filename;
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public int? _filedata_id = null;
            public String _target_path;
            public int? _filesize = null;
            public Byte[] _binary;
            public BinaryView() { }
            /// <summary>
            /// Columns are read by position in this order: application id, fileinfo id, filename,
            /// binary, filedata id, target path, filesize. The query must select them in exactly
            /// this order. DBNull becomes null in each field.
            /// </summary>
            protected static BinaryView ObjectFactory(Object[] aValues)
            {
                BinaryView ctx = new BinaryView();
                int i = 0;
                ctx._application_id = aValues[i] != DBNull.Value ? (int?)((int)aValues[i]) : null;
                ctx._fileinfo_id = aValues[++i] != DBNull.Value ? (int?)((int)aValues[i]) : null;
                ctx._filename = aValues[++i] == DBNull.Value ? null : (String)aValues[i];
                ctx._binary = aValues[++i] == DBNull.Value ? null : (Byte[])aValues[i];
                ctx._filedata_id = aValues[++i] != DBNull.Value ? (int?)((int)aValues[i]) : null;
                ctx._target_path = aValues[++i] == DBNull.Value ? null : (String)aValues[i];
                ctx._filesize = aValues[++i] != DBNull.Value ? (int?)((int)aValues[i]) : null;

                return ctx;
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
        }
    }
}
