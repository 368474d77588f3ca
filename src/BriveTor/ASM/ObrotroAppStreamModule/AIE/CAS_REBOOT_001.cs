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
    ///	Rule class for rule 'CAS_REBOOT_001'
    /// </summary>
    internal class CAS_REBOOT_001 : RulePropertiesImplementation
    {
        /// <summary>
        ///	Default constructor
        /// </summary>
        /// <param name="rule_group"></param>
        public CAS_REBOOT_001(RuleGroup rule_group) : base(rule_group){}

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
        /// 		<description>Identify application that suggest a reboot 		</description>
        /// 		<long_description>Identify applications that have installed a m-los file that the installation process might suggest that current or other processes be shutdown or a reboot done, which will cause issues with the image builds in AppStream.		</long_description>
        /// 		<hide_user_notes/>
        /// 		<group_code>AppStream</group_code>
        /// 		<rule_code>CAS_REBOOT_001</rule_code>
        /// 		<pseudo_code>
        /// 	
        /// Complex
        /// 	select manufacturer, product_name, version, mainmodule AS 'reboot_cause'  
        /// 	from cas_dep_files_reboot 
        /// 	where application_id in ({APP_IDS})
        /// 	AND status = 1;
        /// 	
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
                microcell_fields.Add("product_name");
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("version");
                microcell_fields.Add("reboot_cause");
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

                    microcell["product_name"] = dep_record._name;
                    microcell["manufacturer"] = dep_record._manufacturer;
                    microcell["version"] = dep_record._version;
                    microcell["reboot_cause"] = dep_record._reboot_cause;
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
            public string _name;
            public string _manufacturer;
            public string _version;
            public string _reboot_cause;

            #region View Lifecycle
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
                // Columns are read by position: 0 application_id, 1 name, 2 manufacturer, 3
                // version, 4 reboot_cause. This differs from the microcell field order, and the
                // query must follow it. The (int?) unbox needs a boxed int or it throws.
                new_object._application_id = (aValues[index] != DBNull.Value ? (int?)aValues[index] : null);
                // ++index runs before the second read, so both reads see the same column.
                new_object._name = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                new_object._manufacturer = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                new_object._version = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                new_object._reboot_cause = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);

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
            #endregion

            public static MyView[] RetrieveDEPFiles(Transaction tran, ReportDataGenerator caller)
            {
                // Get the SQL
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.AIE.CAS_REBOOT_001.sql");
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
