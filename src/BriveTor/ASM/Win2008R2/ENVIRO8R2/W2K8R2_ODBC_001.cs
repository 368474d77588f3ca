/*
 * Scans stored configuration files for ODBC connection strings and reports them per application.
 * RetrieveBinaryView runs a resource SQL query for the caller's application ids and turns each
 * result row into a BinaryView. ProcessApplications decodes each row's bytes as ASCII text and
 * keeps the first line that names a known database driver. That line becomes a microcell in a cell
 * shared by consecutive rows of the same application. Each cell goes to the report when the
 * application id changes, and once more at the end.
 */
namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    using System;
    using System.Text;
    using System.Data.SqlClient;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A rule that turns file rows into report cells, one cell per application, with one microcell
    /// per file that holds a driver line.
    /// </summary>
    class W2K8R2_ODBC_001 : RulePropertiesImplementation
    {
        public W2K8R2_ODBC_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Set to false at the start of every row, and true only when a line of that file matches
        /// one of the driver patterns.
        /// </summary>
        bool bCon = false;
        StringReader sReaderIniFile;

        override public void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            string sIniFile;
            string sLine;
            string sConName = "SQL connection string";

            // Each pattern must match at the start of a line, after optional whitespace, and
            // ignores case. The Oracle pattern needs at least one character between "Microsoft
            // ODBC" and "for Oracle".
            Regex rxMySQL = new Regex(@"^\s*Driver\s*=\s*mysql", RegexOptions.IgnoreCase);
            Regex rxSQL = new Regex(@"^\s*Driver\s*=\s*SQL Server", RegexOptions.IgnoreCase);
            Regex rxNativeClient = new Regex(@"^\s*Driver\s*=\s*SQL Native Client", RegexOptions.IgnoreCase);
            Regex rxIBM = new Regex(@"^\s*Driver\s*=\s*IBM DB2 ODBC", RegexOptions.IgnoreCase);
            Regex rxSybase = new Regex(@"^\s*Driver\s*=\s*SYBASE ASE ODBC Driver", RegexOptions.IgnoreCase);
            Regex rxInformix = new Regex(@"^\s*Driver\s*=\s*Informix", RegexOptions.IgnoreCase);
            Regex rxOracle = new Regex(@"^\s*Driver\s*=\s*Microsoft ODBC.+for Oracle", RegexOptions.IgnoreCase);
            Match m;

            BinaryView[] binaryView = BinaryView.RetrieveBinaryView(tran, caller);
            if (null == binaryView) { return; }

            // Has no fields; it is used only for the single Cell built for the first matching row.
            CellFields cf_af = new CellFields();
            Cell cell = null;



            // The columns of each microcell. Only filesize is typed, as Int32.
            CellFields cf = new CellFields();
            cf.Add("filename");
            cf.Add("target_path");
            cf.Add("filesize", ValueTypeEnum.Int32);
            cf.Add("ODBC_type");
            cf.Add("connection_string");
            Microcell mc = new Microcell(cf);

            // The last application id given a cell; int.MaxValue means none yet.
            int previous_application_id = int.MaxValue;

            foreach (BinaryView vi in binaryView)
            {
                bCon = false;
                if (null != vi._binary)
                {
                    // ASCII decoding turns any byte above 127 into '?', so non-ASCII text in the
                    // file cannot match a pattern.
                    sIniFile = System.Text.Encoding.ASCII.GetString(vi._binary);
                    sReaderIniFile = new StringReader(sIniFile);
                    while ((sLine = sReaderIniFile.ReadLine()) != null)
                    {
                        // Skips lines whose first non-blank character is ';' and lines that are
                        // fully empty. Lines of only spaces still reach the patterns and match
                        // none.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(sLine, @"^\s*;") && sLine.CompareTo("") != 0)
                        {
                            // The patterns are tried in a fixed order, and the first hit ends the
                            // file. Only one driver line is reported per file, and sLine keeps
                            // that line for the microcell.
                            m = rxMySQL.Match(sLine);
                            if (m.Success)
                            {
                                sConName = "MySQL Connection string";
                                bCon = m.Success;
                                break;
                            }
                            m = (rxSQL.Match(sLine));
                            if (m.Success) { sConName = "SQL Server Connection string"; bCon = m.Success; break; }

                            m = rxNativeClient.Match(sLine);
                            if (m.Success) { sConName = "SQL Server 2005 Connection string"; bCon = m.Success; break; }

                            m = rxIBM.Match(sLine);
                            if (m.Success) { sConName = "IBM Connection string"; bCon = m.Success; break; }

                            m = rxSybase.Match(sLine);
                            if (m.Success) { sConName = "Sybase Connection string"; bCon = m.Success; break; }

                            m = rxInformix.Match(sLine);
                            if (m.Success) { sConName = "Informix Connection string"; bCon = m.Success; break; }

                            m = rxOracle.Match(sLine);
                            if (m.Success) { sConName = "Oracle Connection string"; bCon = m.Success; break; }
                        }//if not commented out
                    }//while

                    // process data after reading all lines
                    if (bCon)
                    {
                        //if this is a different application, store current microcell and start a new cell
                        int application_id = vi._application_id.Value; // previous_application_id = int.MaxValue will force the 1st occurrence of cell creation
                       // A new cell starts whenever the id differs from the last matching row. A
                       // repeat id only joins the current cell if its rows come one after another.
                       if (previous_application_id != application_id)
                        {
                            if (null != cell)
                            {
                                // The finished cell is stored before Recycle clears it for the
                                // next application.
                                caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
                            }
                            else
                            {
                                // Only reached on the first matching row; after that the same Cell
                                // object is reused through Recycle.
                                cell = new Cell(cf_af);
                            }
                            // apply recycled values to the new cell
                            cell.Recycle();
                            cell.RAG = this.rag;
                            // make sure we wont go through this process again until the application changes
                            previous_application_id = application_id;
                        }
                       // The one mc instance is rewritten for every matching file before cell.Add.
                       // A null _filesize throws here, as does a null _application_id above.
                       mc["filename"] = vi._filename;
                       mc["target_path"] = vi._target_path;
                       mc["filesize"] = vi._filesize.Value;
                       mc["ODBC_type"] = sConName;
                       mc["connection_string"] = sLine.ToString();

                       cell.Add(mc);

                    }//if connection string
                }//if binary is not null
            }//foreach row

            //save the last application's cell to the report
            if (null != cell)
            {
                // Without this step, the last application's cell would never reach the report.
                caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
            }
        }

        /// <summary>
        /// One result row: a stored file, its owning application and its raw bytes.
        /// </summary>
        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = default(int?);
            public int? _fileinfo_id = default(int?);
            public string _filename;
            public byte[] _binary;
            public int? _filedata_id = default(int?);
            public string _target_path;
            public int? _filesize = default(int?);

            #region Database queries

            public BinaryView() { }

            protected static BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView vi = new BinaryView();

                int i = 0;
                // Values are read by position, so the query must return application id, fileinfo
                // id, filename, binary, filedata id, target path and filesize in that order. Each
                // DBNull becomes null.
                vi._application_id = (aValues[i] == DBNull.Value ? null : (int?)aValues[0]);
                vi._fileinfo_id = (aValues[++i] == DBNull.Value ? null : (int?)aValues[i]);
                vi._filename = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                vi._binary = (aValues[++i] == DBNull.Value ? null : (byte[])aValues[i]);
                vi._filedata_id = (aValues[++i] == DBNull.Value ? (int?)null : (int?)aValues[i]);
                vi._target_path = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                vi._filesize = (aValues[++i] == DBNull.Value ? (int?)null : (int?)aValues[i]);

                return vi;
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
            /// Retrieve the binary file view from the database
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                // The lock is on the type, so calls from every instance build and run their
                // command one at a time.
                lock (typeof(BinaryView))
                {
                   // Recycle the command
                    tran.CreateCommand();
                    // The query text comes from an embedded resource, and its {APP_IDS}
                    // placeholder is replaced with caller.ApplicationIDs as plain text.
                    string s_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.ODBC_001.sql");
                    
                    tran.Cmd.CommandText = s_sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;

                    // Runs the command, passing the caller's progress callback and poll interval.
                    // A null result makes ProcessApplications return without reporting.
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }

           
            #endregion
        }

    }
}
