/*
 * Scans stored file contents for the selected applications and reports each hard-coded drive or
 * network path found in them. The nested view runs an embedded SQL resource, with the caller's
 * application ids substituted in, and turns each result row into a BinaryView. ProcessApplications
 * decodes each row's bytes as ASCII and runs one regular expression over them. It collects matches
 * into one cell per application, and each match adds a row with file name, target path, size and
 * the matched text. A cell is written to the report when the application id changes and once more
 * after the loop.
 */
using System;
using System.Text;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    [AppVVersion(AppVVersion.AppV50)]
    public class VINI_002: RulePropertiesImplementation
    {
        public VINI_002( RuleGroup rule_group ) : base( rule_group )
        { }

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
        {
            //  Get all the ini file entries from the Binary Table
            BinaryView[] datas = BinaryView.RetrieveBinaryView( tran, caller );

            // A null result means nothing to report, so the method returns before any cell is
            // created or reported.
            if (datas == null) return;

            //  Set up Microcell headings for this rule
            CellFields          cell_fields = new CellFields();
            // Stays null until the first match, so if no row yields a match, no cell is ever sent
            // to the report.
            Cell                cell = null;

            //  Set up Micro cell headings
            CellFields          cell_fields2 = new CellFields();
            cell_fields2.Add( "filename" );
            cell_fields2.Add( "target_path" );
            cell_fields2.Add("filesize", ValueTypeEnum.SIZE);
            cell_fields2.Add( "hard_coded_entries" );

            //  New up a Microcell
            Microcell           mcell = new Microcell( cell_fields2 );

            //  Record the current application
            int                 current_app_id = Int32.MaxValue;
            string              binstr = "";

            // Loop round the binary entries..
            foreach ( BinaryView data in datas )
            {
                // Rows without stored content are skipped and cannot open or switch the current
                // application cell.
                if (data._binary == null)
                    continue;
                //  Get as a string
                binstr = Encoding.ASCII.GetString(data._binary);

                // A match is a drive letter, colon and backslash, or a leading double backslash,
                // each running to the end of its line; a line "LogDir=C:\Logs" yields "C:\Logs".
                MatchCollection hardCodedPaths = Regex.Matches(binstr, @"(\w:\\.*)|(\\\\[0-9]*\.[0-9]*\.[0-9]*\.[0-9]*\\*)|(\\\\.*\\*)|(\w:\\Documents and Settings\\.*)|(\w:\\Program Files\\.*)");
                if (hardCodedPaths != null && hardCodedPaths.Count > 0)
                {
                    foreach (Match hardCodedPath in hardCodedPaths)
                    {
                        //  Have reached new application, report any current data
                        if (current_app_id != (int)data._application_id.Value)
                        {
                            // On the first change the cell is created; on later changes the
                            // finished cell for the previous application id is written out before
                            // reuse.
                            if (cell != null)
                                caller.Report.SetCell(tran, current_app_id, ((Identity)base.Parent).Identifier, this.Identifier, cell, caller);
                            else
                                cell = new Cell(cell_fields);

                            // The cell is recycled and its RAG value set again before it collects
                            // rows for the new application id.
                            cell.Recycle();
                            cell.RAG = this.rag;

                            //  Record current application id
                            current_app_id = (int)data._application_id.Value;
                        }

                        // The same microcell is filled afresh for each match and then added, one
                        // row per matched path.
                        mcell["filename"] = data._filename;
                        mcell["target_path"] = data._target_path;
                        mcell["filesize"] = data._filesize.Value;
                        mcell["hard_coded_entries"] = hardCodedPath.Value;
                        cell.Add(mcell);
                    }
                }
            }
            // The last application's cell is written here, since no later id change would trigger
            // it.
            if (cell != null)
                caller.Report.SetCell(tran, current_app_id, ((Identity)base.Parent).Identifier, this.Identifier, cell, caller);
        }
        

        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public string _filename;
            public byte[] _binary;
            public int? _filedata_id = null;
            public string _target_path;
            public int? _filesize = null;

            public BinaryView() : base() { }

            /// <summary>
            /// Reads columns by position: application id, file info id, file name, content, file
            /// data id, target path, file size. Each DBNull becomes null.
            /// </summary>
            protected static BinaryView ObjectFactory( object[] aValues )
            {
                BinaryView row = new BinaryView();
                int marshalPointer = 0;         

                row._application_id = aValues[marshalPointer] == System.DBNull.Value ? null : (int?)((int)aValues[marshalPointer]);
                row._fileinfo_id = aValues[++marshalPointer] == System.DBNull.Value ? null : (int?)((int)aValues[marshalPointer]);
                row._filename = aValues[++marshalPointer] == System.DBNull.Value ? null : (string)aValues[marshalPointer];
                row._binary = aValues[++marshalPointer] == System.DBNull.Value ? null : (byte[])aValues[marshalPointer];
                row._filedata_id = (int?)(aValues[++marshalPointer] == System.DBNull.Value ? null : (int?)((int)aValues[marshalPointer]));
                row._target_path = aValues[++marshalPointer] == System.DBNull.Value ? null : (string)aValues[marshalPointer];
                row._filesize = aValues[++marshalPointer] == System.DBNull.Value ? null : (int?)((int)aValues[marshalPointer]);

                return row;
            }

            protected static void BindParams( Transaction aTran ) { }
            protected override void Marshal( Transaction aTran ) { }
            protected override void Unmarshal( Transaction aTran ) { }

            public static BinaryView[] RetrieveBinaryView( Transaction tran,
                                                     ReportDataGenerator caller)
            {
                // Holding the type-wide lock across command setup and execution lets only one
                // thread at a time run this retrieval.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();

                    string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.VINI_002.sql");
                    // The SQL text holds an {APP_IDS} placeholder that is replaced with the
                    // caller's application id list before running.
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                    tran.Cmd.CommandType = CommandType.Text;

                    return View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }
            }
        }
    }
}
