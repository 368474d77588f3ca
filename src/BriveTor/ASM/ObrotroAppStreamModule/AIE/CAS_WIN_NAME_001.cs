using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.ObrotroAppStreamModule.AIE
{
    /// <summary>
    ///	Rule class for rule 'CAS_WIN_NAME_001'
    /// </summary>
    internal class CAS_WIN_NAME_001 : RulePropertiesImplementation
    {
        /// <summary>
        ///	Default constructor
        /// </summary>
        /// <param name="rule_group"></param>
        public CAS_WIN_NAME_001(RuleGroup rule_group) : base(rule_group){}

        /// <summary>
        ///	Define rule behaviour.
        ///	This function is invoked once only and is not expected to update the transaction object!
        ///	The function builds up the <see cref="BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report"/> by analysing 
        ///	the application data and business layer objects passed in on <see cref="ReportDataGenerator"/>.
        ///	Intermediate data for processing can be stored in 'data' - this will be passed into subsequent calls on the rule.
        /// </summary>
        /// <param name="tran">
        /// </param>
        /// <param name="caller">
        /// </param>
        /// <rule_or_supplement>
        /// 	<rule>
        /// 		<description>Identify samba.exe files 		</description>
        /// 		<long_description>Identify executable Linux samba.exe files as there will be licensing implications on end-users using AppStream.		</long_description>
        /// 		<hide_user_notes/>
        /// 		<group_code>AppStream</group_code>
        /// 		<rule_code>CAS_WIN_NAME_001</rule_code>
        /// 		<pseudo_code>
        /// Simple:
        /// 	select filename, version, target_path, version_number from cas_dep_files_pe
        /// 	where application_id in ({APP_IDS})
        /// 	and status = 1;
        /// 	and filename LIKE 'samba.exe'
        /// 		</pseudo_code>
        /// 	</rule>
        /// </rule_or_supplement>		
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result means no query data, so the rule writes no cell at all.
            MyView[] dep_files = MyView.RetrieveDEPFiles(tran, caller);
            if (dep_files == null) return;

            // An empty array also writes nothing; only applications with matching rows get a cell.
            if (dep_files != null && dep_files.Length > 0)
            {
                CellFields new_cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                // version_number is the only field given an explicit type; the others take the
                // default.
                microcell_fields.Add("version_number", ValueTypeEnum.Int);
                microcell_fields.Add("function_name");
                // This one microcell is refilled for every row and passed to cell.Add each time.
                Microcell microcell = new Microcell(microcell_fields);

                // The sentinel makes the first row start a new section, which is where the cell is
                // first created.
                int prev_app_id = int.MaxValue;
                int current_id;
                foreach (MyView dep_record in dep_files)
                {
                    // Value throws if application_id was DBNull, so every row must carry an
                    // application id.
                    current_id = dep_record._application_id.Value;
                    // Sections follow runs of equal application_id, so each application's rows
                    // must arrive together; a repeated run means a second SetCell for that
                    // application.
                    if (prev_app_id != current_id)
                    {
                        // New cell for each section
                        if (cell != null)
                        {
                            // Flush the finished application before the shared cell is recycled
                            // for the next one.
                            caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(new_cell_fields);
                        }

                        // Runs on the new cell too, so every section starts from the same reset
                        // state.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_app_id = current_id;
                    }

                    microcell["filename"] = dep_record._long_filename;
                    microcell["target_path"] = dep_record._target_path;
                    microcell["version"] = dep_record._version;
                    microcell["version_number"] = dep_record._version_number;
                    microcell["function_name"] = dep_record._fname;
                    cell.Add(microcell);
                }
                // The last application never reaches the change branch, so it is flushed here;
                // Length > 0 guarantees the cell exists.
                caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }


        /// <summary>
        /// A view over the data for this validation.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            /// <summary>
            /// This is nullable so a DBNull version number maps to null instead of failing.
            /// </summary>
            public long? _version_number = null;
            public string _fname;

            /// <summary>
            /// Only the default constructor should be used for View derived objects
            /// </summary>
            public MyView() { }

            /// <summary>
            /// Create instance of class using row supplied by SqlDataReader
            /// </summary>
            /// <param name="aValues"></param>
            /// <returns></returns>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView new_object = new MyView();
                int index = 0;
                // Columns are read by position: 0 application_id, 1 filename, 2 target_path, 3
                // version, 4 version_number, 5 function name. The query's select order must match.
                new_object._application_id = (aValues[index] != DBNull.Value ? (int?)aValues[index] : null);
                new_object._long_filename = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                new_object._target_path = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                new_object._version = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                // The (long?) unbox needs a boxed long, such as a SQL bigint; a boxed int here
                // throws InvalidCastException.
                new_object._version_number = (aValues[++index] != DBNull.Value ? (long?)aValues[index] : null);
                new_object._fname = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);

                return new_object;
            }

            /// <summary>
            /// Bind parameters to IModule specific view
            /// </summary>
            /// <param name="aTran"></param>
            protected static new void BindParams(Transaction aTran)
            {
                // IModule specific view.  
            }

            /// <summary>
            /// Marshal IModule specific objects onto disk
            /// </summary>
            /// <param name="aTran"></param>
            protected override void Marshal(Transaction aTran)
            {
                // IModule specific view.  No underlying object.
            }

            /// <summary>
            /// Unpack IModule specific objects from disk
            /// </summary>
            /// <param name="aTran"></param>
            protected override void Unmarshal(Transaction aTran)
            {
                // IModule specific view.  No underlying object.
            }

            public static MyView[] RetrieveDEPFiles(Transaction tran, ReportDataGenerator caller)
            {
                // Get the SQL
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.AIE.CAS_WIN_NAME_001.sql");
                // The ids are spliced into the SQL text rather than bound, so ApplicationIDs must
                // already be a valid IN list such as "3,7,12".
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

    }

}
