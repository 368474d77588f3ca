/*
 * Fills report cells with service entries for each application from two sources: a SQL query of
 * recorded services runs first, then a scan of stored INF file binaries for kernel-driver
 * services. Both passes put the caller's application ID list into the {APP_IDS} placeholder of an
 * embedded SQL resource. Each result row is mapped by column position through a nested view class.
 * Consecutive rows with the same application id are grouped into one Cell of four-field
 * Microcells, which goes to caller.Report.SetCell under the parent's and this rule's identifiers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using BriveTor.ASM.BusinessLogic.MSI;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL 
{
    public class CASSRV_004 : RulePropertiesImplementation
    {
        public CASSRV_004(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group) 
        {
        }
        
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // SQL rows are reported before INF rows, and both passes use the same parent and rule
            // identifiers, so for an application found by both, the INF pass's SetCell calls come
            // after the SQL pass's.
            ProcessSqlResults(tran, caller);
            ProcessInfResults(tran, caller);
        }


        /// <summary>
        /// Reads each stored file binary as text and parses it with InfManager. It adds one
        /// Microcell per service of type KERNEL_DRIVER, with the row's filename as reference and
        /// the INF's display name and service binary as the other fields.
        /// </summary>
        public void ProcessInfResults(Transaction tran, ReportDataGenerator caller)
        {
            BinaryView[] array = BinaryView.RetrieveBinaryView(tran, caller);
            // A null array reports nothing; an empty one runs no loop and sets no Cell.
            if (array == null)
                return;

            CellFields header_cell_fields = new CellFields();
            Cell cell = null;
            CellFields cell_fields = new CellFields();
            cell_fields.Add("reference");
            cell_fields.Add("service_type");
            cell_fields.Add("display_name");
            cell_fields.Add("filename");

            Microcell mcell = new Microcell(cell_fields);
            // int.MaxValue acts as a sentinel, so the first kernel-driver service found opens a
            // new group unless a real id equals int.MaxValue.
            int current_application_id = int.MaxValue;
            int application_id;
            foreach (BinaryView view_row in array)
            {
                // Casting the nullable id throws InvalidOperationException when the column was
                // NULL.
                application_id = (int)view_row._application_id;
                // Rows whose binary column was NULL are skipped and leave the current group as it
                // is.
                if (view_row._binary == null)
                    continue;

                // The bytes are decoded as ASCII unless a byte order mark selects another
                // encoding, because the StreamReader is told to detect marks.
                InfManager inf = new InfManager(new System.IO.StreamReader(new System.IO.MemoryStream(view_row._binary), Encoding.ASCII, true).ReadToEnd());
                inf.BuildInf();
                if (inf.HasServices())
                {
                    List<string> services = new List<string>();
                    inf.GetServices(ref services);
                    foreach (string service in services)
                    {
                        // Only kernel-driver services are reported; a file with only other service
                        // types adds no entries.
                        if (inf.GetServiceType(service) != InfManager.INF_SERVICE_TYPE.KERNEL_DRIVER)
                            continue;

                        // The group switch sits inside the service loop, so an application whose
                        // files hold no kernel drivers never opens a group in this pass.
                        if (current_application_id != application_id)
                        {
                            // On a switch, the previous application's Cell is set again before it
                            // is reused; the first switch instead creates the shared Cell from the
                            // empty header fields.
                            if (cell != null)
                                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                            else
                                cell = new Cell(header_cell_fields);
                            // Recycle runs on the new Cell and the reused Cell alike before the
                            // next application's entries, and the base class's rag value is
                            // applied again.
                            cell.Recycle();
                            cell.RAG = rag;
                            current_application_id = application_id;
                        }
                        // The same Microcell is refilled for every service and passed to cell.Add
                        // each time.
                        mcell["reference"] = view_row._filename;
                        mcell["service_type"] = "Kernel Driver";
                        mcell["display_name"] = inf.GetServiceDisplayName(service);
                        mcell["filename"] = inf.GetServiceBinary(service);
                        cell.Add(mcell);
                    }
                }
                // Once any Cell exists, this runs after every row that has a binary, even when
                // that row added no kernel drivers. The current application's Cell is therefore
                // set once per file row, and the last application is covered because no call
                // follows the loop.
                if (cell != null)
                    caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }


        /// <summary>
        /// Maps each SQL row directly to one Microcell: the expanded key as reference, plus the
        /// row's service type, display name and image path. One Cell is set per run of equal
        /// application ids.
        /// </summary>
        public void ProcessSqlResults(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] array = MyView.RetrieveGUIServices(tran, caller);
            if (array == null)
                return;

            // The length check means an empty result sets no Cell, so the final SetCell never runs
            // with a null cell.
            if (array.Length > 0)
            {
                CellFields header_cell_fields = new CellFields();
                Cell cell = null;
                CellFields cell_fields = new CellFields();
                cell_fields.Add("reference");
                cell_fields.Add("service_type");
                cell_fields.Add("display_name");
                cell_fields.Add("filename");

                Microcell mcell = new Microcell(cell_fields);
                // The sentinel makes the first row always start a group unless its id equals
                // int.MaxValue.
                int current_application_id = int.MaxValue;
                int application_id;
                foreach (MyView view_row in array)
                {
                    // Casting the nullable id throws InvalidOperationException when the column was
                    // NULL.
                    application_id = (int)view_row._application_id;
                    // Example: ids 5, 5, 7 open a group for 5 and add two entries. The arrival of
                    // 7 sets that Cell, recycles it and adds one entry for 7, which is set after
                    // the loop.
                    if (current_application_id != application_id)
                    {
                        // Before the first switch the Cell is created from the empty header
                        // fields; later switches set the finished group before the Cell is reused.
                        if (cell != null)
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(header_cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        current_application_id = application_id;
                    }
                    mcell["reference"] = view_row._expanded_key;
                    mcell["service_type"] = view_row._service_type;
                    mcell["display_name"] = view_row._display_name;
                    mcell["filename"] = view_row._image_path;
                    cell.Add(mcell);
                }
                // Sets the last group, which the loop never sets because no later id change
                // follows it.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Row type for the INF binary query. ObjectFactory reads columns by position: application
        /// id, file info id, filename, binary contents, file data id, so the SQL column order must
        /// match.
        /// </summary>
        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public string _filename;
            public byte[] _binary;
            public int? _filedata_id = null;

            protected static BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView instance = new BinaryView();
                int arrayIndex = 0;
                // Each DBNull becomes null; any other value is unboxed directly, so a column of
                // another type throws InvalidCastException.
                instance._application_id = (aValues[arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);
                instance._fileinfo_id = (aValues[++arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);

                instance._filename = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._binary = (aValues[++arrayIndex] == DBNull.Value ? (byte[])null : (byte[])aValues[arrayIndex]);
                instance._filedata_id = (aValues[++arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);

                return instance;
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
                // The lock on the type object serialises command setup and execution of this query
                // across threads in the process.
                lock (typeof(BinaryView))
                {
                    tran.CreateCommand();
                    string query = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASBIN_VIEW.sql");
                    // {APP_IDS} is replaced as text with caller.ApplicationIDs; no parameters are
                    // bound.
                    tran.Cmd.CommandText = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    // The inherited asynchronous helper runs the command with the caller's polling
                    // callback and interval.
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }


        /// <summary>
        /// Row type for the service SQL query, read by position: application id, expanded key,
        /// service type, display name, image path.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _expanded_key;
            public string _service_type;
            public string _display_name;
            public string _image_path;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int arrayIndex = 0;

                // DBNull becomes null for every column; a non-int id column throws
                // InvalidCastException when unboxed.
                instance._application_id = (aValues[arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);

                instance._expanded_key = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._service_type = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._display_name = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._image_path = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                return instance;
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
            /// Unlike RetrieveBinaryView, this runs without a lock.
            /// </summary>
            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // The query text comes from the embedded resource each call, and {APP_IDS} is
                // replaced as text with caller.ApplicationIDs.
                string query = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSRV_004.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

        }

		}
}
