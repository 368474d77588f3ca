/*
 * Reports services per application from two sources: rows from the rule's SQL query, and services
 * with a boot or system start type declared in .inf files stored as binary data for the
 * applications. ProcessApplications runs the SQL pass first and then the .inf pass. Each pass
 * fetches its rows through a nested View type whose ObjectFactory maps result columns by position.
 * Both passes group consecutive rows by application id into one reused Cell, filling a reused
 * Microcell for each entry. They write the Cell with SetCell whenever the id changes, and again
 * after the last SQL row or after each .inf file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

// rule CASSRV_002
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    public class CASSRV_002 : RulePropertiesImplementation
    {
        public CASSRV_002(RuleGroup rule_group) : base(rule_group) { }

        #region Per View Data Access Functions
        /// <summary>
        /// Row type for the service query, whose columns are application id, expanded key, start
        /// type, display name and image path, in that order.
        /// </summary>
        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _expanded_key;
            public string _start_type;
            public string _display_name;
            public string _image_path;

            public MyView() { }
            /// <summary>
            /// Columns are read by position: i starts at 0 and is pre-incremented before each later
            /// read. Reordering the SQL columns therefore silently shifts the fields. DBNull
            /// becomes null. A non-null column whose boxed type differs from the cast throws
            /// InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView item = new MyView();
                int i = 0;
                item._application_id = aValues[i] != DBNull.Value ? (int?)aValues[i] : null;
                item._expanded_key = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._start_type = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._display_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._image_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                return item;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }

            /// <summary>
            /// Retrieve all services that are in scope
            /// for this transaction.
            /// 
            /// CARE: This function uses asynchronous callbacks to check for a stop request
            /// during the SQL processing otherwise a long running
            /// query cannot be aborted.
            /// </summary>
            /// <param name="tran">Transaction context.</param>
            /// <param name="caller">Report generator supplying the application ids.</param>
            /// <returns>Array of services</returns>
            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
                // CreateCommand must come first, because the following lines set the text and type
                // on tran.Cmd.
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSRV_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // The caller's callback is polled at the given interval while the query runs,
                // which lets a stop request end a long query.
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        #endregion

        /// <summary>
        /// Both passes report under the same parent and rule identifiers, and the SQL rows are
        /// written before the .inf rows.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller){
            ProcessSqlResults(tran, caller);
            ProcessInfResults(tran, caller);
        }

        /// <summary>
        /// Reports the services with a boot or system start type
        /// that are declared in the applications' .inf files.
        /// </summary>
        public void ProcessInfResults(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the pass. An empty array simply skips the loop.
            BinaryView[] results = BinaryView.RetrieveBinaryView(tran, caller);
            if(results == null){return;} 
            // cell_fields stays empty and is only used to construct the Cell. The four named
            // columns are held in fields, which shapes the Microcell.
            CellFields cell_fields = new CellFields();
            Cell cell = null;

            // Define cell fields
            CellFields fields = new CellFields();
            fields.Add("reference");
            fields.Add("start_type");
            fields.Add("display_name");
            fields.Add("filename");
            Microcell mc = new Microcell(fields);
            // int.MaxValue acts as a sentinel so the first qualifying service always starts a new
            // group, provided no application id equals int.MaxValue.
            int current = int.MaxValue;
            foreach (BinaryView result in results)
            {
                // .Value throws InvalidOperationException if a row has a null application id, even
                // for rows without binary data.
                int new_app_id = result._application_id.Value;
                if (result._binary != null)
                {
                    // The bytes are read as ASCII unless a byte order mark is present, because
                    // detection is switched on. A UTF-16 .inf with a BOM is therefore decoded as
                    // UTF-16.
                    string inf_text = new System.IO.StreamReader(new System.IO.MemoryStream(result._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                    InfManager im = new InfManager(inf_text);
                    im.BuildInf();
                    if (im.HasServices())
                    {
                        // Get all the services in the inf file
                        var services = new List<string>();
                        im.GetServices(ref services);

                        foreach (string service in services)
                        {
                            var start_type = im.GetServiceStartType(service);
                            // Only boot-start and system-start services are reported. Other start
                            // types are skipped and do not open a group.
                            if (start_type == InfManager.INF_SERVICE_STARTTYPE.BOOT_START || 
                                start_type == InfManager.INF_SERVICE_STARTTYPE.SYSTEM_START)
                            {
                                // The Cell is created lazily on the first qualifying service. On a
                                // later id change the previous application's Cell is written
                                // before the same object is recycled for the new id.
                                if (current != new_app_id)
                                {
                                    if (cell != null)
                                    {
                                        caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
                                    }
                                    else
                                        cell = new Cell(cell_fields);
                                    cell.Recycle();
                                    cell.RAG = rag;
                                    current = new_app_id;
                                }
                                // The .inf file name serves as the reference. The same Microcell
                                // object is overwritten for every service before being added.
                                mc["reference"] = result._filename;
                                if (start_type == InfManager.INF_SERVICE_STARTTYPE.BOOT_START)
                                {
                                    mc["start_type"] = "Boot Start";
                                }
                                else
                                {
                                    mc["start_type"] = "System Start";
                                }
                                mc["display_name"] = im.GetServiceDisplayName(service);
                                mc["filename"] = im.GetServiceBinary(service);
                                cell.Add(mc);
                            }
                        }
                    }
                    // This runs after every .inf file with binary data once any qualifying service
                    // has been seen. The Cell for current is therefore set again each time a later
                    // file is processed.
                    if (cell != null)
                    {
                        caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
                    }
                }
            }
        }

        /// <summary>
        /// Rows must arrive ordered, or at least contiguous, by application id. For ids 5, 5, 7,
        /// the Cell for 5 gets two entries and is written when 7 appears, and the Cell for 7 is
        /// written after the loop. Non-contiguous ids would produce several SetCell calls for one
        /// application.
        /// </summary>
        public void ProcessSqlResults(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveGUIServices(tran, caller);
            if (results == null) { return; }
            if (results.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // Define cell fields
                CellFields fields = new CellFields();
                fields.Add("reference");
                fields.Add("start_type");
                fields.Add("display_name");
                fields.Add("filename");
                Microcell mc = new Microcell(fields);
                int current = int.MaxValue;
                foreach (MyView result in results)
                {
                    int new_app_id = result._application_id.Value;
                    // The Cell is created only when the first row is seen. Each later change of id
                    // flushes the finished group before the Cell is recycled.
                    if (current != new_app_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        current = new_app_id;
                    }
                    mc["reference"] = result._expanded_key;
                    mc["start_type"] = result._start_type;
                    mc["display_name"] = result._display_name;
                    mc["filename"] = result._image_path;
                    cell.Add(mc);
                }
                // The final group is flushed here. Because results is non-empty, cell is always
                // non-null at this point.
                caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
 
        /// <summary>
        /// Row type for .inf files, whose columns are application id, file info id, file name, raw
        /// file bytes and file data id, in that order.
        /// </summary>
        internal class BinaryView : View<BinaryView>
        {
            public string _filename;
            public byte[] _binary;
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public int? _filedata_id = null;
            public BinaryView() { }
            protected static BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView item = new BinaryView();
                int i = 0;
                // aValues[0] and aValues[i] are the same element here because i is still 0.
                item._application_id = aValues[i] != DBNull.Value ? (int?)aValues[0] : null;
                item._fileinfo_id = aValues[++i] != DBNull.Value ? (int?)aValues[i] : null;
                item._filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._binary = aValues[++i] == DBNull.Value ?  null : (byte[])aValues[i];
                int? id = aValues[++i] != DBNull.Value ? (int?)aValues[i] : null;
                item._filedata_id = id;
                return item;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }


            /// <summary>
            /// Retrieve the binary for .inf files named in the query
            /// for this transaction.
            /// </summary>
            /// <param name="tran">Transaction context including where to 
            /// find application files in the case of conversion.
            /// </param>
            /// <param name="caller">Report generator supplying the application ids.</param>
            /// <returns>Array of driver binary_views</returns>
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                BinaryView[] rc;
                // The lock on the BinaryView type makes creating and executing this query one at a
                // time within the process, and it is held for the whole asynchronous execution.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();
                    string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASBIN_VIEW.sql");
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}", caller.ApplicationIDs); ;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    rc = View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }
                return rc;
            }
        }
    }
}
