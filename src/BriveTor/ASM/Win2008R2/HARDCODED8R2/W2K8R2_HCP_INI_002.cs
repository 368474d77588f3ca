/*
 * Scans stored application binaries for hard-coded file paths and reports them per application.
 * RetrieveBinaryView loads rows from an embedded SQL resource limited to the caller's application
 * ids. ObjectFactory turns each row into a BinaryView. ProcessApplications decodes each binary as
 * ASCII and regex-matches drive-letter and UNC paths. For each match it adds the file's details
 * and the matched text as a microcell on a reusable cell. Rows with the same application id that
 * arrive one after another share one cell, which is written to the report whenever the id changes
 * and once more at the end.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    internal class W2K8R2_HCP_INI_002 : RulePropertiesImplementation
    {
        public W2K8R2_HCP_INI_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }


        // Internal data structure
        internal class BinaryView : View<BinaryView>
        {
            public BinaryView()
            {
            }
            /// <summary>
            /// Reads columns by position: application id, filename, version, version number, target
            /// path, binary. DBNull becomes null. The unboxing casts need the exact column types,
            /// so a column of a different numeric type throws InvalidCastException.
            /// </summary>
            protected static BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView vw = new BinaryView();
                int i = 0;
                vw._application_id = aValues[i] == DBNull.Value ? null : (int?)(int)aValues[i];
                vw._filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                vw._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                vw._version_number = aValues[++i] == DBNull.Value ? null : (long?)(long)aValues[i];
                vw._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                vw._binary = aValues[++i] == DBNull.Value ? null : (byte[])aValues[i];
                return vw;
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

            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                // Locks on the BinaryView type while building and running the command, so
                // concurrent calls to this method run one at a time.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();
                    string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_INI_002.sql");
                    // The {APP_IDS} placeholder in the resource text is replaced with
                    // caller.ApplicationIDs as literal SQL text.
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    // Passes the caller's progress callback and poll interval to the execution
                    // helper, and returns its array of rows.
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }
            }

            public string _filename;
            public string _version;
            public string _target_path;
            public byte[] _binary;
            public int? _application_id = null;
            public long? _version_number = null;
        }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            BinaryView[] rs = BinaryView.RetrieveBinaryView(tran, caller);
            // A null result writes no cell at all.
            if (rs == null)
            {
                return;
            }

            //cell_fields
            CellFields cell_fields = new CellFields();

            //cell
            Cell cell = null;

            //micro_cell_fields
            CellFields micro_cell_fields = new CellFields();
            micro_cell_fields.Add("filename");
            micro_cell_fields.Add("version");
            micro_cell_fields.Add("version_number", ValueTypeEnum.LongType);
            micro_cell_fields.Add("target_path");
            micro_cell_fields.Add("hard_coding");

            // Acts as a sentinel, so the first record with matches starts a new cell, unless its
            // id is itself int.MaxValue.
            int app_id_old = int.MaxValue;
            string str;
            foreach (BinaryView rec in rs)
            {
                if (rec._binary == null)
                {
                    continue;
                }
                // ASCII decoding turns every byte above 127 into '?', so only ASCII text can
                // match. Since '.' stops at a newline, each match runs to the end of its line.
                str = Encoding.ASCII.GetString(rec._binary);

                // GET list of matches which start with the root drive
                MatchCollection mc = Regex.Matches(str, @"(\w:\\.*)" +
                    @"|(\\\\[0-9]*\.[0-9]*\.[0-9]*\.[0-9]*\\*)" +
                    @"|(\\\\.*\\*)" + @"|(\w:\\Documents and Settings\\.*)" +
                    @"|(\w:\\Program Files\\.*)");

                // Records without a path match are skipped and leave the current cell and
                // app_id_old unchanged.
                if (mc == null || mc.Count == 0)
                    continue;

                // The cast throws InvalidOperationException if the row's application id is null.
                int app_id_new = (int)rec._application_id;
                // MAP INTO Microcell
                Microcell microcell = new Microcell(micro_cell_fields);
                foreach (Match mc_rec in mc)
                {
                    // For rows with ids 5, 5 and 7, the first row creates the cell and the second
                    // adds to it. The third writes the cell for 5, then recycles it, resets RAG
                    // and sets app_id_old to 7.
                    if (app_id_old != app_id_new)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, app_id_old, ((Identity)this.Parent).Identifier, this.Identifier,
                                cell, caller);
                        }
                        else cell = new Cell(cell_fields);

                        cell.Recycle();
                        cell.RAG = this.rag;

                        app_id_old = app_id_new;
                    }

                    microcell["filename"] = rec._filename;
                    microcell["version"] = rec._version;
                    microcell["version_number"] = rec._version_number;
                    microcell["target_path"] = rec._target_path;
                    microcell["hard_coding"] = mc_rec.Value;

                    cell.Add(microcell);
                }
                // END MC
            }
            // Writes the last application's cell, which the loop itself never reports.
            if (cell != null)
            {
                caller.Report.SetCell(tran, app_id_old, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }
    }
}
