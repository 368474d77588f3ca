/*
 * Finds ODBC driver entries in stored files and reports them per application. The SQL resource is
 * run with the caller's application IDs substituted, and each returned file's bytes are decoded as
 * ASCII and read line by line, skipping blank and semicolon-comment lines. The scan of a file
 * stops at the first line that names one of seven drivers. Each matching file adds a row to a
 * cell, which is written to the report when the application ID changes and once more after the
 * loop.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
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
    class ODBC_001 : RulePropertiesImplementation
    {
        /// <summary>
        /// Set true only when a driver line is found in the current file; it is reset before each
        /// file so a match in one file cannot carry into the next.
        /// </summary>
        private bool bCon;
        private StringReader sReaderIniFile;

        public ODBC_001(RuleGroup rule_group) : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string _sConIniFile;
            // Overwritten with a driver label before any use, because it is only read when bCon is
            // true.
            string _sConStr = "SQL connection string";
            string sLine;

            // Regular Expression Strings
            Regex _myodbc = new Regex(@"^\s*Driver\s*=\s*mysql", RegexOptions.IgnoreCase);
            // The patterns are tried from _myodbc to _oracle, so a line such as "Driver=SQL Server
            // Native Client" is labelled by _sqlsrv, which is tried before _sqlnat.
            Regex _sqlsrv = new Regex(@"^\s*Driver\s*=\s*SQL Server", RegexOptions.IgnoreCase);
            Regex _sqlnat = new Regex(@"^\s*Driver\s*=\s*SQL Native Client", RegexOptions.IgnoreCase);
            Regex _ibmdb2 = new Regex(@"^\s*Driver\s*=\s*IBM DB2 ODBC", RegexOptions.IgnoreCase);
            Regex _sybase = new Regex(@"^\s*Driver\s*=\s*SYBASE ASE ODBC Driver", RegexOptions.IgnoreCase);
            Regex _informix = new Regex(@"^\s*Driver\s*=\s*Informix", RegexOptions.IgnoreCase);
            Regex _oracle = new Regex(@"^\s*Driver\s*=\s*Microsoft ODBC.+for Oracle", RegexOptions.IgnoreCase);
            Match m;

            // Retrieve a list of ODBC configuration files..
            ODBC_001.BinaryView[] bv = ODBC_001.BinaryView.RetrieveBinaryView(tran, caller);
            if (bv == null) return;

            CellFields cols = new CellFields();
            Cell cell = null;

            CellFields microcols = new CellFields();
            microcols.Add("filename");
            microcols.Add("target_path");
            microcols.Add("filesize", ValueTypeEnum.Int32);
            microcols.Add("ODBC_type");
            microcols.Add("connection_string");

            Microcell mc = new Microcell(microcols);

            // Starting at int.MaxValue makes the first matching row count as a new application,
            // for example ID 12 against int.MaxValue, unless an ID is itself int.MaxValue.
            int previous_application_ID = int.MaxValue;

            foreach (ODBC_001.BinaryView b in bv)
            {
                // Loop through ini, looking for driver specific connection string.
                // Store for reporting.
                bCon = false;
                if (b._binary != null)
                {
                    // ASCII decoding turns any byte above 127 into '?', which cannot break the
                    // ASCII "Driver" patterns.
                    _sConIniFile = System.Text.Encoding.ASCII.GetString(b._binary);
                    sReaderIniFile = new StringReader(_sConIniFile);

                    while ((sLine = sReaderIniFile.ReadLine()) != null)
                    {
                        // Skips lines whose first non-blank character is ';' and empty lines;
                        // lines of only whitespace pass through but match no pattern.
                        if (Regex.IsMatch(sLine, @"^\s*;") == false && sLine.CompareTo("") != 0)
                        {
                            m = _myodbc.Match(sLine);
                            // The break ends the scan of this file, so only its first driver line
                            // is reported and sLine still holds that line for the
                            // connection_string column.
                            if (m.Success == true) { _sConStr = "MySQL Connection string"; bCon = m.Success; break; }

                            m = _sqlsrv.Match(sLine);
                            if (m.Success == true) { _sConStr = "SQL Server Connection string"; bCon = m.Success; break; }

                            m = _sqlnat.Match(sLine);
                            if (m.Success == true) { _sConStr = "SQL Server 2005 Connection string"; bCon = m.Success; break; }

                            m = _ibmdb2.Match(sLine);
                            if (m.Success == true) { _sConStr = "IBM Connection string"; bCon = m.Success; break; }

                            m = _sybase.Match(sLine);
                            if (m.Success == true) { _sConStr = "Sybase Connection string"; bCon = m.Success; break; }

                            m = _informix.Match(sLine);
                            if (m.Success == true) { _sConStr = "Informix Connection string"; bCon = m.Success; break; }

                            m = _oracle.Match(sLine);
                            if (m.Success == true) { _sConStr = "Oracle Connection string"; bCon = m.Success; break; }

                        }
                    }
                    if (bCon == true)
                    {
                        int application_id = b._application_id.Value;
                        // Rows are grouped into one cell per run of consecutive rows with the same
                        // application ID, so the order of the query's rows decides the grouping.
                        if (previous_application_ID != application_id)
                        {
                            // A single Cell instance is created once and then reused: the finished
                            // application's cell is written with the previous ID before Recycle
                            // clears it for the new one.
                            if (cell != null)
                                caller.Report.SetCell(tran, previous_application_ID, this.Parent.Identifier, this.Identifier, cell, caller);
                            else
                                cell = new Cell(cols);

                            cell.Recycle();
                            cell.RAG = this.rag;
                            previous_application_ID = application_id;                            
                        }
                        mc["filename"] = b._filename;
                        mc["target_path"] = b._target_path;
                        mc["filesize"] = b._filesize.Value;
                        mc["ODBC_type"] = _sConStr;
                        // Holds the whole matched driver line, not a parsed value.
                        mc["connection_string"] = sLine.ToString();

                        cell.Add(mc);
                    }
                }
            }

            // Writes the last application's cell, which no ID change inside the loop flushes; if
            // no file matched, nothing is written.
            if (cell != null)
                caller.Report.SetCell(tran, previous_application_ID, this.Parent.Identifier, this.Identifier, cell, caller);
        }

        internal class BinaryView : View<BinaryView>
        {
            public string _filename;

            public byte[] _binary;

            public int? _application_id = default(int?);

            public int? _fileinfo_id = default(int?);

            public int? _filedata_id = default(int?);

            public int? _filesize = default(int?);

            public string _target_path;

            public BinaryView() { }

            /// <summary>
            /// Maps one result row in a fixed column order: application ID, file-info ID, filename,
            /// bytes, file-data ID, target path, then size. DBNull becomes null in every column
            /// except the file-data ID.
            /// </summary>
            protected static new BinaryView ObjectFactory(object[] aValues)
            {
                ODBC_001.BinaryView rk = new ODBC_001.BinaryView();
                int index = 0;

                rk._application_id = aValues[index] == DBNull.Value ? null : new int?((Int32)aValues[0]);
                rk._fileinfo_id = aValues[++index] == DBNull.Value ? null : new int?((Int32)aValues[1]);
                rk._filename = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                rk._binary = aValues[++index] == DBNull.Value ? null : (System.Byte[])aValues[index];
                rk._filedata_id = new int?((int)aValues[++index]);
                rk._target_path = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                rk._filesize = aValues[++index] == DBNull.Value ? null : new int?((int)aValues[index]);

                return rk;
            }

            protected static new void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                // Serialises the use of the shared tran.Cmd across concurrent callers, so one
                // caller's command text is not replaced before it runs.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();
                    string sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.ENVIRO.ODBC_001.sql");
                    // The {APP_IDS} placeholder is replaced with the caller's ApplicationIDs text
                    // exactly as given.
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;

                    return View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }
    }
}
