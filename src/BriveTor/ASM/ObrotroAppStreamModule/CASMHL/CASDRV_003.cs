using System;
using System.Collections.Generic;
using System.Text;
using System.Data; 
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
    {
    /// <summary>
    /// For each application binary, the INF text is parsed. Driver INFs that are not kernel
    /// services get an INF row, then rows for installed files named in the INF.
    /// </summary>
    internal class CASDRV_003 : RulePropertiesImplementation
    {
        /*--------------------------------------------------------------
		 * USED TO CONSTRUCT THE COLLECTION
		--------------------------------------------------------------*/
        public CASDRV_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }  
          

        /*-------------------------------------------------------------
		 * THIS IS THE METHOD INVOKED BY THE HOST TO GENERATE RULE
		 * RESULTS.  IMPLEMENTED TO ADHERE TO HOST'S MANDATORY
		 * INTERFACES.
		-------------------------------------------------------------*/
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {            
            // Binaries are cached on the caller, so later calls with the same caller reuse the
            // array instead of querying again.
            BinaryView[] bins = BinaryView.RetrieveBinaryView(tran, caller);

            // Null means a cancelled run. An empty array runs the loop zero times and writes
            // nothing.
            if (bins == null)
                return;

            // The cell structure is left empty. The reported columns are defined by the microcell
            // fields below.
            CellFields cell_fields = new CellFields();
            Cell cell = null;
         
            CellFields MyViewfields = new CellFields();
            MyViewfields.Add("inf_file");
            MyViewfields.Add("filename");
            MyViewfields.Add("target_path");
            MyViewfields.Add("version");
            MyViewfields.Add("version_number", ValueTypeEnum.LONG);
           
            
            InfManager oInf;
            bool appisdriver;
            StringBuilder driver_files;
            bool flag;
            List<string> dest_files;


            int last_application_id;
            string sBinary;
            Microcell mbc;
            MyView[] myview;
            Microcell myviewbc;
            int application_id;


            /*--------------------------------------------------------
            * THIS SECTION CYCLES THROUGH THE SET OF RETRIVED 
            * VIEW RECORDS (IDEALLY THE INPUT RECORD SHOULD MATCH THE
            * RECORDS OF THE OUTPUT RECORD) AND INSERT THE REPORT
            * RECORDS THAT WILL BE OUTPUT INTO THE REPORTING DATABASE
            --------------------------------------------------------*/
            foreach (BinaryView item in bins)
            {
                // These three are reset for every binary row, so appisdriver is false on entry to
                // each driver check.
                appisdriver = false;
                // Only an initial capacity. The builder grows as names are appended.
                driver_files = new StringBuilder(bins.Length + 1);
                // Stays true until the first name is appended, so only later names get a leading
                // comma.
                flag = true;                

                // The explicit cast throws if a binary row has no application id.
                last_application_id = (int)item._application_id;
                // Rows with no content produce no rows and no file query.
                if (item._binary != null)
                {
                    // ASCII is used unless a byte order mark says otherwise. Without a BOM, bytes
                    // above 0x7F decode as '?'.
                    sBinary = new System.IO.StreamReader(new System.IO.MemoryStream(item._binary), System.Text.ASCIIEncoding.ASCII, true).ReadToEnd();
                    // BuildInf must run before any query on oInf.
                    oInf = new InfManager(sBinary);
                    oInf.BuildInf();
                    // Only INFs that are drivers but not kernel services are reported.
                    if (!oInf.ServiceKernelDriver() && oInf.IsDriver())
                    {
                        if (appisdriver == false)
                        {
                            appisdriver = true;
                            mbc = new Microcell(MyViewfields);
                            if (cell == null)
                                cell = new Cell(cell_fields);

                            // Recycle before each INF row, so the cell written just below holds
                            // only that row.
                            cell.Recycle();
                            cell.RAG = rag;

                            mbc["inf_file"] = item._filename;
                            mbc["filename"] = oInf.GetCatalogFile();
                            // The INF row has no path or version, so empty strings and 0 are
                            // written.
                            mbc["target_path"] = "";
                            mbc["version"] = "";
                            mbc["version_number"] = 0;

                            cell.Add(mbc);
                            // The INF row is written under this application at once, before any
                            // file lookup.
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell,
                                                  caller);
                        }
                        // The list stays empty when there is no DestinationDirs section, so no
                        // file query follows.
                        dest_files = new List<string>();
                        if(oInf.SectionExists("DestinationDirs")){
                            oInf.GetSourceDisksFiles(ref dest_files);
                            oInf.GetCopyFiles(ref dest_files);
                        }

                        foreach (string dest_file in dest_files)
                        {
                            // Empty names are skipped so the list never contains ''.
                            if (dest_file.Length == 0)
                                continue;

                            if (flag == false)
                            {
                                // Quotes are doubled for a SQL literal. For example, a.sys and
                                // O'k.dll become 'a.sys','O''k.dll'.
                                driver_files.Append(",'" + dest_file.Replace("'", "''") + "'");
                            }
                            else
                            {
                                driver_files.Append("'" + dest_file.Replace("'", "''") + "'");
                                flag = false;
                            }
                        }                        
                    }

                    // Queries only when at least one name was collected. SQL Server rejects an
                    // empty IN list.
                    if (driver_files.ToString().Length != 0)
                    {
                        // The application id is passed as text and inserted into the WHERE clause.
                        myview =
                        MyView.RetrieveEntries(tran, caller,
                                             item._filename, last_application_id.ToString(),
                                             driver_files.ToString());
                        if (myview != null && myview != null && myview.Length > 0)
                        {
                            // One microcell is refilled for every returned row.
                            myviewbc = new Microcell(MyViewfields);
                            application_id = Int32.MaxValue;
                            foreach (MyView view in myview)
                            {
                                if (cell == null)
                                    cell = new Cell(cell_fields);

                                // No Recycle here, so the file rows are added after the INF row
                                // already in the cell. The whole cell is then written again below.
                                cell.RAG = rag;

                                // The id comes from the binary row, not from the returned view
                                // rows.
                                application_id = (int)last_application_id;

                                myviewbc["inf_file"] = view._inf_file;
                                myviewbc["filename"] = view._file;
                                myviewbc["target_path"] = view._target_path;
                                myviewbc["version"] = view._version;
                                myviewbc["version_number"] = view._version_number;

                                cell.Add(myviewbc);
                            }
                            // Written once, after all file rows for this binary have been added.
                            caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier,
                                                  cell, caller);
                        }
                    }
                }
            }

            /*------------- END USER CODE SECTION -------------------*/
        }

        /*--------------------------------------------------------------
		 * A VIEW THAT CAPTURES THE BINARY CODE FOR THE APPLICATIONS
		 --------------------------------------------------------------*/
        internal class BinaryView : View<BinaryView>
        {
            /// <summary>
            /// BinaryView holds one row per application binary. Its ObjectFactory reads five
            /// columns in this field order.
            /// </summary>
            public Nullable<int> _application_id = null;
            public Nullable<int> _fileinfo_id = null;
            public string _filename;
            public byte[] _binary = null;

            public Nullable<int> _filedata_id = null;

            /*--------------------------------------------------------------
             * CONSTRUCTORS FOR THIS VIEW
             --------------------------------------------------------------*/
            public BinaryView()
            { }

            /*--------------------------------------------------------------
             * PROCESS ARRAY OF RETRIEVED VALUES AND RETURNS ONE OBJECT OF
             * POPULATED FIELDS PROPERLY TYPED 
             --------------------------------------------------------------*/
            protected static BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView retrieved_fields = new BinaryView();
                int iField = 0;

                // Each cast unboxes an Int32 into int?, so these columns must be Int32.
                retrieved_fields._application_id = (aValues[iField] == DBNull.Value) ? null : (Nullable<int>)aValues[iField];
                retrieved_fields._fileinfo_id = (aValues[++iField] == DBNull.Value) ? null : (Nullable<int>)aValues[iField];
                retrieved_fields._filename = (aValues[++iField] == DBNull.Value) ? null : (string)aValues[iField];
                // The content must come back as varbinary, so it unboxes to byte[].
                retrieved_fields._binary = (aValues[++iField] == DBNull.Value) ? null : (byte[])aValues[iField];
                retrieved_fields._filedata_id = (Nullable<int>)((aValues[++iField] == DBNull.Value) ? null : (Nullable<int>)aValues[iField]);
                return retrieved_fields;
            }

            /*---------------------------------------------------------------
             *  VIEW SHOULD IMPLEMENT BINDPARAM WHICH SETS THE FILTERS (eg.
             *  WHERE COLUMNX = SOMETHING & THEN CALLS ASYNCH EXEC AND
             *  ASSIGNS TO RetrieveXXXX().  If No INPUT PARAMETERS are
             *  required, the PassThruParamBinder can be called 
             ---------------------------------------------------------------*/
            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            /*---------------------------------------------------------------
             * CREATES SERIALIZATION OF THIS VIEW ONLY IF WRITING TO PERSIST
             * STORAGE. OTHERWISE, LEAVE EMPTY.
             ---------------------------------------------------------------*/
            protected override void Marshal(Transaction aTran)
            {
            }

            /*---------------------------------------------------------------
             * SIMILAR TO ABOVE, BUT RECREATE THIS VIEW AS CONTENT PASSED
             * BETWEEN THIS PROCESS AND THE HL PROCESS MAY BE SERIALIZED
             ---------------------------------------------------------------*/
            protected override void Unmarshal(Transaction aTran)
            {
            }
            /// <summary>
            /// return binaries for specific applications
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="caller"></param>
            /// <returns></returns>
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                BinaryView[] views;

                // The lock on the type object is process-wide. Only one thread queries and fills
                // the cache, and the others then find the cached array.
                lock(typeof(BinaryView))
                {
	                // The key is the array type's full name, so every use of this view on the same
	                // caller shares one cache entry.
	                string cache_key = typeof(BinaryView[]).FullName;
	                if (caller.TryGetCachedData(cache_key, out views))
		                return views;

	                /*--------------------------------------------------------
	                 * APPLICATION SQL CODE WITHIN RetrieveXXXX, 
	                 ------------------------------------------------------*/
	                tran.CreateCommand();
	                string sSQL = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASBIN_VIEW.sql");
	                tran.Cmd.CommandText = sSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
	                tran.Cmd.CommandType = CommandType.Text;

	                /*--------------------------------------------------------
	                 * ASSUME THIS STORED PROC IS IN THE ANALYSIS DB - SO
	                 * USE AsynchExecuteAndConstructArray(...)
	                 * IF THIS IS OUTPUT TO THE REPORT DB - USE
	                 * AsynchChunkingExecuteAndConstructArray(...)
	                *-------------------------------------------------------*/
	                views = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, 
                                caller.SqlExecutingCallbackPollInterval);

	                // Cached before returning, so later calls with this caller get this same
	                // array.
	                caller.CacheData(cache_key, views);
	                return views;
                }
            }
            /*--------------------------------------------------------------
            * CLOSE BRACE FOR CONTAINING VIEW CLASS
            --------------------------------------------------------------*/
        }

        internal class MyView : View<MyView>
        {
            public Nullable<int> _application_id = null;
            public string _target_path;
            public string _version;
            public string _file;
            public string _inf_file;
            public Nullable<long> _version_number = null;

            /*--------------------------------------------------------------
             * CONSTRUCTORS FOR THIS VIEW
             --------------------------------------------------------------*/
            public MyView()
            { }

            /*--------------------------------------------------------------
             * PROCESS ARRAY OF RETRIEVED VALUES AND RETURNS ONE OBJECT OF
             * POPULATED FIELDS PROPERLY TYPED 
             --------------------------------------------------------------*/
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView retrieved_fields = new MyView();
                int iField = 0;

                // Column 0 is read by a literal index. iField is still 0 here, so both refer to
                // the same column.
                retrieved_fields._application_id = (aValues[0] == DBNull.Value) ? null : (Nullable<int>)aValues[iField];
                // The second column is the INF name that RetrieveEntries puts into its SELECT as a
                // literal.
                retrieved_fields._inf_file = (aValues[++iField] == DBNull.Value) ? null : (string)aValues[iField];
                retrieved_fields._file = (aValues[++iField] == DBNull.Value) ? null : (string)aValues[iField];
                retrieved_fields._target_path = (aValues[++iField] == DBNull.Value) ? null : (string)aValues[iField];
                retrieved_fields._version = (aValues[++iField] == DBNull.Value) ? null : (string)aValues[iField];
                // Unboxing to long? needs a bigint column.
                retrieved_fields._version_number = (aValues[++iField] == DBNull.Value) ? null : (Nullable<long>)aValues[iField];
                return retrieved_fields;
            }

            /*---------------------------------------------------------------
             *  VIEW SHOULD IMPLEMENT BINDPARAM WHICH SETS THE FILTERS (eg.
             *  WHERE COLUMNX = SOMETHING & THEN CALLS ASYNCH EXEC AND
             *  ASSIGNS TO RetrieveXXXX().  If No INPUT PARAMETERS are
             *  required, the PassThruParamBinder can be called 
             ---------------------------------------------------------------*/
            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            /*---------------------------------------------------------------
             * CREATES SERIALIZATION OF THIS VIEW ONLY IF WRITING TO PERSIST
             * STORAGE. OTHERWISE, LEAVE EMPTY.
             ---------------------------------------------------------------*/
            protected override void Marshal(Transaction aTran)
            {
            }

            /*---------------------------------------------------------------
             * SIMILAR TO ABOVE, BUT RECREATE THIS VIEW AS CONTENT PASSED
             * BETWEEN THIS PROCESS AND THE HL PROCESS MAY BE SERIALIZED
             ---------------------------------------------------------------*/
            protected override void Unmarshal(Transaction aTran)
            {
            }
            /// <summary>
            /// returns the installed files of a driver for an application
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="caller"></param>
            /// <param name="inf"></param>
            /// <param name="app_filter"></param>
            /// <param name="file_filter"></param>
            /// <returns></returns>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf,
                                                     string app_filter, string file_filter)
            {              
                // The query is built here rather than loaded from a resource. file_filter must
                // already be a quoted, comma-separated list like the one ProcessApplications
                // builds.
                tran.CreateCommand();
                StringBuilder sSQL = new StringBuilder(100);
                // Quotes in the INF name are doubled so it fits in a string literal. For example,
                // x'y.inf becomes 'x''y.inf'.
                sSQL.AppendFormat(
                    "SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ",
                    (object)(inf == null ? null : inf.Replace("'", "''")));
                sSQL.Append("from [dbo].[msi_file] mf ");
                sSQL.Append(
                    "INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                // app_filter is inserted as given, so it must be a bare numeric id.
                sSQL.AppendFormat(" WHERE application_id = {0} ", (object)app_filter);
                // Names are compared with lower(), so entries in file_filter match only when they
                // are lowercase.
                sSQL.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", (object)file_filter);
               

                tran.Cmd.CommandText = sSQL.ToString();
                tran.Cmd.CommandType = CommandType.Text;
             
                return AsynchExecuteAndConstructArray(tran,
                                                      caller.SqlExecutingCallback,
                                                      caller.SqlExecutingCallbackPollInterval);
            }
            /*--------------------------------------------------------------
            * CLOSE BRACE FOR CONTAINING VIEW CLASS
            --------------------------------------------------------------*/
        }
  
    }
}
