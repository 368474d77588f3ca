/*
 * Finds files for the applications in caller.ApplicationIDs through two queries.
 * PreView.RetrieveFiles returns application id and hash rows from a query filled with one list of
 * API names. ProcessApplications joins those hashes into a quoted, comma-separated filter, and
 * MyView.RetrieveFiles passes it, with a second API list, into another query. Its rows are grouped
 * by changes of application id into one recycled Cell per application. Each row with a non-empty
 * file name becomes a microcell of filename, target path, version, version number, import and
 * file_name, and every group is written to the report.
 */
using System;
using System.Data;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;  
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.S0I8R2
{
    class W2K8R2_S0I_001: RulePropertiesImplementation
    {
        public W2K8R2_S0I_001(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) 
            : base(rule_group) {}

        
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Stage one; a null result ends the rule before the second query is built.
            PreView[] files = PreView.RetrieveFiles(tran, caller);

            if (files == null) { return; }

            // Only the StringBuilder's starting capacity depends on this: for 3 files it reserves
            // (3 + 1) * 13 = 52 characters, and longer text simply grows the buffer.
            const Int32 YYY = 13; // "A000000000000X," + "'" is 1 or 2 = 12 ... guess 13
            StringBuilder filterbuf = new StringBuilder((files.Length + 1) * YYY);
            bool first_file = true;

            // Produces quoted literals separated by ', '. Hashes A and B give 'A', 'B', and a
            // quote inside a hash is doubled so it stays inside its literal.
            filterbuf.Append("'");
            foreach(PreView file in files) {
                if (first_file == false) {
                    filterbuf.Append("', '");
                }
                first_file = false;

                // A null hash appends nothing, leaving an empty literal '' in its place.
                filterbuf.Append(file._hash == null ? null : file._hash.Replace("'", "''"));
            }
            filterbuf.Append("'");

			// A length of 2 is just the two outer quotes, which happens with no files or with a
			// single file whose hash is null or empty.
			if (filterbuf.Length == 2) {
				// no files found. 
				return;
			}

			// The filter is never empty here, so the zero-length guard in MyView.RetrieveFiles
			// does not apply to this call; a null result ends the rule.
			MyView[] rows = MyView.RetrieveFiles(tran, caller, filterbuf.ToString());
            if (rows == null) { return; }

			// Impact local database
            if (rows.Length > 0)
            {
                CellFields cellfields = new CellFields();
                Cell cell = null;

				// Cell fields
                CellFields mc_fields = new CellFields();
                mc_fields.Add("filename");
                mc_fields.Add("target_path");
                mc_fields.Add("version");
                // The only field declared as Int64; the other fields use the default type.
                mc_fields.Add("version_number", ValueTypeEnum.Int64);
                mc_fields.Add("import");
                mc_fields.Add("file_name");
                Microcell mc_standard = new Microcell(mc_fields);

                // Sentinel that sends the first row into the change branch, where the single Cell
                // is created.
                int last_app_id = Int32.MaxValue;
                foreach (MyView row in rows)
                {
                    int this_app_id = (int)row._application_id;
                    if (last_app_id != this_app_id)
                    {
						if (cell != null) {
							// The previous application's cell is written whenever the id changes,
							// even if every one of its rows was skipped for an empty file name.
							caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
						}
						else
						{
							cell = new Cell(cellfields);
						}
                        // Recycle runs on every change, including the first, before RAG is set
                        // again from the rule's rag field.
                        cell.Recycle();
                        cell.RAG = rag;
                        last_app_id = this_app_id;
                    }

					// The single microcell is refilled for each row before it is added.
					mc_standard["filename"] = row._long_filename;
					mc_standard["target_path"] = row._target_path;
					mc_standard["version"] = row._version;
					mc_standard["version_number"] = row._version_number;
					mc_standard["import"] = row._import;
					mc_standard["file_name"] = row._fname;
					// Only an empty string skips the row; a null file name is not equal to "" and
					// is still added.
					if (row._fname != "")
						cell.Add(mc_standard);
                }
                // Rows is non-empty here, so the cell exists; this writes the last application's
                // group, which the loop never flushes.
                caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Column 0 is the application id and column 1 the hash; ProcessApplications reads only the
        /// hash.
        /// </summary>
        class PreView : View<PreView>
        {
            public int? _application_id = null;
            public string _hash;

            protected static PreView ObjectFactory(object[] aValues)
            {
                PreView ret = new PreView();
                int i = 0;

                ret._application_id = (aValues[i] == DBNull.Value) ? (int?)null : (int)aValues[i];
                ret._hash = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);

                return ret;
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

            public static PreView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Each name is emitted plain and with W and A suffixes, comma-separated with no
                // trailing comma. The three names give nine literals, from
                // 'RegisterServiceCtrlHandlerEx' to 'IoCreateDeviceA'.
                string[] apis = { "RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice" };
                StringBuilder buffer = new StringBuilder(100);

                for (int i = 0; i < apis.Length; i++) {
                    buffer.Append("'" + apis[i] + "',");
                    buffer.Append("'" + apis[i] + "W',");
                    if (i == (apis.Length - 1)) {
                        buffer.Append("'" + apis[i] + "A'");
                    } else {
                        buffer.Append("'" + apis[i] + "A',");
                    }
                }

                // {APP_IDS} and {API_CALLS} are replaced as plain text in the resource's SQL.
                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.S0I.S0I_001.1.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                query = query.Replace("{API_CALLS}", buffer.ToString());
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }


        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public Int64? _version_number = null;
            public string _import;
            public string _fname;

            /// <summary>
            /// Seven columns are read by position in the order the second query must return them;
            /// version_number is cast straight to Int64 when it is not DBNull.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView ret = new MyView();
                int i = 0;

                ret._application_id = (aValues[i] == DBNull.Value) ? (int?)null : (int)aValues[i];
                ret._long_filename = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret._target_path = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret._version = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret._version_number = (aValues[++i] == DBNull.Value) ? (Int64?)null : (Int64)aValues[i];
                ret._import = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret._fname = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);

                return ret;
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

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller, string hash_filter)
            {
				// ProcessApplications treats this null return as nothing to report.
				if (hash_filter.Length == 0) return null;

	            tran.CreateCommand();

                // The same suffix expansion as in PreView applies, so these eight names give 24
                // literals ending with 'PostMessageA'.
                string[] apis = { "CreateWindow", "CreateWindowEx", "SetParent", "ShowWindow", "MessageBox",
                                           "GetMessage", "SendMessage", "PostMessage" };

                StringBuilder buffer = new StringBuilder(100);

                for (int i = 0; i < apis.Length; i++) {
                    buffer.Append("'" + apis[i] + "',");
                    buffer.Append("'" + apis[i] + "W',");
                    if (i == (apis.Length - 1)) {
                        buffer.Append("'" + apis[i] + "A'");
                    } else {
                        buffer.Append("'" + apis[i] + "A',");
                    }
                }

                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.S0I.S0I_001.2.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                query = query.Replace("{API_CALLS}", buffer.ToString());
				// Inserted verbatim, because the caller has already wrapped each hash in quotes
				// and doubled any inner quote.
				query = query.Replace("{HASH_FILTER}", hash_filter);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

    }
}
