/*
 * Finds UI and message-related API calls in files that user-mode (UMDF) driver packages install,
 * and reports them per application. Driver INF contents come from the DRV_001 binary view; each
 * one is parsed with InfManager, and file names from UMDF packages are gathered into one quoted
 * SQL list. That list and a generated list of API names fill the placeholders of the S0I_003 query
 * in RetrieveEntries. The rows that come back are grouped by application id into cells and passed
 * to the report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Win2008R2.DRV8R2;

namespace BriveTor.ASM.Win2008R2.S0I8R2
{
	internal class W2K8R2_S0I_003 : RulePropertiesImplementation
	{
        public W2K8R2_S0I_003(RuleGroup rule_group) : base(rule_group) { }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			W2K8R2_DRV_001.BinaryView[] rs = W2K8R2_DRV_001.BinaryView.RetrieveBinaryView(tran, caller);
			if (rs == null) return;
			// The size is only a starting capacity, about 13 characters per row plus one spare;
			// three rows give 52.
			StringBuilder XPs = new StringBuilder(((rs.Length + 1) * 13));

			// Get files in UMDF and DestinationDirs sections of the inf
			bool first = true;
			foreach (W2K8R2_DRV_001.BinaryView rule in rs)
			{
				int _app_id = rule._application_id.Value;
				string inf_name;
								
				if (rule._binary != null)
				{
					// The bytes are read as ASCII unless a byte order mark selects another
					// encoding.
					inf_name = new System.IO.StreamReader(new System.IO.MemoryStream(rule._binary), Encoding.ASCII, true).ReadToEnd();
					InfManager infMgr = new InfManager(inf_name);
					infMgr.BuildInf();

					// Packages that InfManager does not flag as UMDF add no file names.
					if (!infMgr.UMDF())
						continue;

					List<string> files = new List<string>();

                    // Files are gathered only when a DestinationDirs section exists.
                    if (infMgr.SectionExists("DestinationDirs"))
                    {
                        infMgr.GetSourceDisksFiles(ref files);
                        infMgr.GetCopyFiles(ref files);
                    }

					foreach (string file in files)
					{
						// The first flag lives outside both loops, so names from every package go
						// into one comma-separated list. Quotes inside a name are doubled; O'x.dll
						// becomes 'O''x.dll'.
						if (!first)
							XPs.Append(",'" + file.Replace("'", "''") + "'");
						else
						{
							XPs.Append("'" + file.Replace("'", "''") + "'");
							first = false;
						}
					}
				}
			}

			// With no collected names, the second query never runs and no cells are written.
			if (XPs.Length == 0)
				return;

			MyView[] rs2 = MyView.RetrieveEntries(tran, caller, XPs.ToString());
			if (rs2 == null) return;

			if (rs2 != null && rs2.Length > 0)
			{
				CellFields cf = new CellFields();
				Cell c = null;
				CellFields cf2 = new CellFields();
				cf2.Add("filename");
				cf2.Add("target_path");
				cf2.Add("version");
				cf2.Add("version_number", ValueTypeEnum.Int64);

                cf2.Add("function_name");
				Microcell mc = new Microcell(cf2);
				// The int.MaxValue sentinel makes the first row start a new group. Rows for one
				// application must arrive next to each other; otherwise that application's cell is
				// set again for each separate run of its rows.
				int _app_id = int.MaxValue;
				foreach (MyView my_rs in rs2)
				{
					int _aid = my_rs._application_id.Value;
					if (_app_id != _aid)
					{
						if (c != null)
							caller.Report.SetCell(tran, _app_id, this.Parent.Identifier, this.Identifier, c, caller);
						else
							//only the first time
							c = new Cell(cf);
						//recycling isn't needed here, but retain for consistency
						c.Recycle();
						// After each SetCell the one Cell is recycled and reused for the next
						// application. The last group is written after the loop.
						c.RAG = this.rag;
						_app_id = _aid;
					}

					mc["filename"] = my_rs._long_filename;
                    mc["target_path"] = my_rs._target_path;
					mc["version"] = my_rs._version;
					mc["version_number"] = my_rs._version_number;

                    mc["function_name"] = my_rs._fname;
					c.Add(mc);
				}
				
				caller.Report.SetCell(tran, _app_id, this.Parent.Identifier, this.Identifier, c, caller);
			}
		}
				
		internal class MyView : View<MyView>
		{
			public int? _application_id = null;

            public string _long_filename;
            public string _target_path;
            public string _version;
			public long? _version_number = null;
            public string _fname;
						/// <summary>
			/// Purpose : This method is the object factory for the object MyView
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView inst = new MyView();
				int i = 0;
				
				// Columns are read by position: id, long file name, target path, version, version
				// number, function name. Each DBNull becomes null.
				inst._application_id = (aValues[0]) != System.DBNull.Value ? (int?)aValues[0] : null;
                inst._long_filename = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
                inst._target_path = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
                inst._version = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
                // Unboxing to long? needs the column to come back as a 64-bit integer.
                inst._version_number = (aValues[++i]) != System.DBNull.Value ? (long?)aValues[i] : null;
                inst._fname = (aValues[++i]) != System.DBNull.Value ? (string)aValues[i] : null;
                return inst;
			}

			/// <summary>
			/// Purpose : This method binds the parameters for the sql query
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
                
            }

			/// <summary>
			/// Purpose : This method is used to persist data into the database
			/// </summary>
			protected override void Marshal(Transaction aTran)
			{
                
			}

			/// <summary>
			/// Purpose : This method read the data from the database into the business rule object members
			/// </summary>
			protected override void Unmarshal(Transaction aTran)
			{
                                }
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller,
												  string app_filter)
			{
				tran.CreateCommand();
                // Each name is listed three times: plain, with a W suffix and with an A suffix.
                // CreateWindow gives 'CreateWindow','CreateWindowW','CreateWindowA'. The eight
                // names give 24 entries, and the last has no trailing comma.
                string[] xps = new string[]{"CreateWindow", "CreateWindowEx", "SetParent", "ShowWindow", "MessageBox","GetMessage","SendMessage", "PostMessage"};
                StringBuilder temp = new StringBuilder(100);
                for (int i = 0; i < xps.Length; i++)
                {
                    temp.Append("'"+xps[i]+"',");
                    temp.Append("'" + xps[i] + "W',");
                    if( i == xps.Length - 1 )
                        temp.Append("'" + xps[i] + "A'");
                    else
                        temp.Append("'" + xps[i] + "A',");
                    
                }
				string cmd_string;
				cmd_string = Resource.GetStringResource(
					"BriveTor.ASM.Win2008R2.S0I.S0I_003.sql");
				// The placeholders are replaced as plain text in the query, so the values become
				// part of the SQL itself.
				cmd_string = cmd_string.Replace("{APP_IDS}", caller.ApplicationIDs);
                cmd_string = cmd_string.Replace("{APP_FILTER}", app_filter);
                cmd_string = cmd_string.Replace("{API_CALLS}", temp.ToString());
				tran.Cmd.CommandText = cmd_string;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}
		}
	}
}
