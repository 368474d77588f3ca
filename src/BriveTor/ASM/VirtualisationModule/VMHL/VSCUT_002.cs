/*
 * Defines two report rules that run embedded SQL against the caller's applications and write one
 * report cell per application. VSCUT_002 passes its query and a two-field microcell layout to
 * SQLOnlyRule, which builds the cells. VSRV_004 gathers service entries in two passes. The first
 * pass takes rows from its own query. The second parses stored file bytes with InfManager and
 * keeps only kernel-driver services. Both passes use the same grouping loop: rows for one
 * application fill a shared Cell, which is written with SetCell when the application id changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    [ AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7) ]
    public class VSCUT_002 : RulePropertiesImplementation
    {
    	public VSCUT_002(RuleGroup rule_group) :
    		base(rule_group)
    	{
    	}

    	/// <summary>
    	/// Loads the query text from an embedded resource and replaces the {APP_IDS} placeholder
    	/// with the caller's application id list before handing it on.
    	/// </summary>
    	public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
    	{
    		string sql = Common.Resource.GetStringResource(sql_resource_name);
    		sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

            SQLOnlyRule.ProcessApplications(tran, caller, sql, cell_fields_def, this );
    	}

    	private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VMHL.VSCUT_002.sql";
    	/// <summary>
    	/// Each entry pairs a number with a value type and a microcell field name. SQLOnlyRule
    	/// receives these as the layout for the shortcut name and action.
    	/// </summary>
    	private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
        {
        	new SQLOnlyRule.MicrocellFormat(1, typeof(string), "shortcut_name"),
        	new SQLOnlyRule.MicrocellFormat(2, typeof(string), "shortcut_action" ),
        };
    }

    [ AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7) ]
    public class VSRV_004 : RulePropertiesImplementation
    {
        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public string _filename;
            public byte[] _binary;
            public int? _filedata_id = null;

            public BinaryView()
            {
            }

            /// <summary>
            /// Builds one view from a result row by position: application id, file info id, file
            /// name, raw bytes, then file data id. The SELECT order in the resource must match.
            /// Pre-increment moves i before each read, and DBNull becomes null.
            /// </summary>
            protected static new BinaryView ObjectFactory(object[] aValues)
            {
                BinaryView result = new BinaryView();

                int i = 0;

                result._application_id = aValues[i] == DBNull.Value ? null : (System.Nullable<int>)aValues[i];
                result._fileinfo_id = aValues[++ i] == DBNull.Value ? null : (System.Nullable<int>)aValues[ i ];
                result._filename = aValues[++ i] == DBNull.Value ? null : (string)aValues[ i ];
                result._binary = aValues[++ i] == DBNull.Value ? null : (byte[])aValues[ i ];
                result._filedata_id = aValues[++ i] == DBNull.Value ? null : (System.Nullable<int>)aValues[ i ];

                return result;
            }

            protected static new void BindParams(Transaction aTran)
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
                BinaryView[] views;

                // The lock on typeof(BinaryView) spans command creation and execution, so calls
                // from different threads run this one at a time. RetrieveGUIServices below takes
                // no lock.
                lock (typeof (BinaryView))
                {
                    tran.CreateCommand();

                    string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VBIN_VIEW.sql");
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}",caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;

                    // Runs the command with the caller's callback and poll interval. The array it
                    // returns may be null, which ProcessInfResults checks.
                    views = View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }

                return views;
            }
        }

        private class MyView : View<MyView>
        {
        	public int? _application_id = null;
        	public string _expanded_key;
        	public string _service_type;
        	public string _display_name;
        	public string _image_path;
        	
        	public MyView()
            {
            }

            /// <summary>
            /// Maps columns by position: application id, expanded key, service type, display name,
            /// image path. Any DBNull becomes null.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
		MyView result = new MyView();

		int i = 0;

		result._application_id = aValues[i] == DBNull.Value ? null : (System.Nullable<int>)aValues[i];
		result._expanded_key = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
		result._service_type = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
		result._display_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
		result._image_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

		return result;
            }

            protected static new void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// Same steps as RetrieveBinaryView but using the VSRV_004 query and without the lock.
            /// </summary>
            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VSRV_004.sql");
    		sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

        public VSRV_004(RuleGroup rule_group) :
            base(rule_group)
        {
        }

        /// <summary>
        /// SQL rows are reported before INF-derived ones. Both passes call SetCell with the same
        /// rule identifiers and application ids, so the result when both find entries for one
        /// application depends on SetCell.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            ProcessSqlResults(tran, caller);
            ProcessInfResults(tran, caller);
        }

        /// <summary>
        /// For every stored file with bytes, decodes them as text and parses them with InfManager.
        /// It adds a microcell for each service whose type is SERVICE_KERNEL_DRIVER.
        /// </summary>
        public void ProcessInfResults(Transaction tran, ReportDataGenerator caller)
        {
            BinaryView[] views = BinaryView.RetrieveBinaryView(tran, caller);
            if (views == null) return;

            // Here's a cell structure
            CellFields cell_fields = new CellFields();
            Cell cell = null;

            // And here's the microcell structure
            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("reference");
            microcell_fields.Add("service_type");
            microcell_fields.Add("display_name");
            microcell_fields.Add("filename");

            Microcell microcell = new Microcell(microcell_fields);

            // int.MaxValue stands for "no application yet", so the first kernel driver found
            // always opens a cell, provided no real id equals it.
            int current_application_id = int.MaxValue;
            foreach (BinaryView view in views)
            {
                // .Value throws InvalidOperationException if the row's application id was DBNull.
                int application_id = view._application_id.Value;
                if (view._binary != null)
                {
                    // Decodes as ASCII, but the true flag lets a byte order mark at the start
                    // select the Unicode encoding it marks instead.
                    string inf_data = new System.IO.StreamReader(new System.IO.MemoryStream(view._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                    InfManager inf = new InfManager(inf_data);
                    inf.BuildInf();
                    if (inf.HasServices())
                    {
                        List<string> services = new List<string>();
                        // Service names come back through the list passed by ref. Each name is
                        // then looked up for its type, display name and binary.
                        inf.GetServices(ref services);
                        foreach(string service_name in services)
                        {
                            InfManager.INF_SERVICE_TYPE service_type = inf.GetServiceType(service_name);
                            if(service_type == InfManager.INF_SERVICE_TYPE.SERVICE_KERNEL_DRIVER)
                            {
                                // A cell is opened or switched only when a kernel driver is found
                                // for a new application. The previous application's cell is
                                // written first. The one Cell object is created once, then
                                // recycled and tagged with rag for each application.
                                if (current_application_id != application_id)
                                {
                                    if (cell != null)
                                    {
                                        caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                                    }
                                    else
                                    {
                                        cell = new Cell(cell_fields);
                                    }

                                    cell.Recycle();
                                    cell.RAG = rag;
                                    current_application_id = application_id;
                                }

                                // One Microcell object is refilled for every driver and passed to
                                // cell.Add. The reference field holds the stored file name, and
                                // the filename field holds the binary named for the service.
                                microcell["reference"] = (view._filename);
                                microcell["service_type"] = "Kernel Driver";
                                microcell["display_name"] = (inf.GetServiceDisplayName(service_name));
                                microcell["filename"] = (inf.GetServiceBinary(service_name));

                                cell.Add(microcell);
                            }
                        }
                    }

                    // Runs after every view that has bytes, so a cell can be written once per file
                    // rather than once per application. It is written under
                    // current_application_id, the last application that yielded a kernel driver,
                    // which may differ from this view's id.
                    if (cell != null)
                    {
                        caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                    }
                }
            }
        }

        /// <summary>
        /// Groups consecutive rows with the same application id into one cell, one microcell per
        /// row. Rows for one application must be adjacent in the query output, or that application
        /// is written more than once. Example: ids 7, 7, 9 create the cell on the first 7 and add
        /// two microcells. When 9 arrives the cell is written for 7 and recycled. One more
        /// microcell is added, and the cell is written for 9 after the loop.
        /// </summary>
        public void ProcessSqlResults(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveGUIServices(tran, caller);
            if (views == null) return;

            // Without rows, the final SetCell would run with a null cell and the int.MaxValue
            // sentinel, so the whole pass is skipped.
            if (views.Length > 0)
            {
                // Here's a cell structure
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // And here's the microcell structure
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("reference");
                microcell_fields.Add("service_type");
                microcell_fields.Add("display_name");
                microcell_fields.Add("filename");

                Microcell microcell = new Microcell(microcell_fields);

                int current_application_id = int.MaxValue;
                foreach (MyView view in views)
                {
                    // .Value throws if the application id column was DBNull.
                    int application_id = view._application_id.Value;

                    microcell["reference"] = (view._expanded_key);
                    microcell["service_type"] = (view._service_type);
                    microcell["display_name"] = (view._display_name);
                    microcell["filename"] = (view._image_path);

                    if (current_application_id != application_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle();
                        cell.RAG = rag;
                        current_application_id = application_id;
                    }

                    cell.Add(microcell);
                }

                // Writes the last application's cell, which the loop never flushes because no
                // later id follows it.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
    }
}
