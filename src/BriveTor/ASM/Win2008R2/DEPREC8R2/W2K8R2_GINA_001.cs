/*
 * Builds one report cell per application from the rows of a query loaded from a string resource,
 * each row adding a name, value and expanded target path entry. ProcessApplications gets the rows
 * from MyView.RetrieveEntries, where ObjectFactory turns each row into a MyView. It then walks
 * them, writing the cell to caller.Report whenever the application id changes and once after the
 * last row. A null or empty result writes nothing.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    internal class W2K8R2_GINA_001 : RulePropertiesImplementation
    {
        public W2K8R2_GINA_001(ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Rows must come grouped by application id, because one Cell is reused and written on
        /// every id change. For example, ids 5, 5, 9 give two entries written for 5 when the row
        /// for 9 arrives, then one entry written for 9 after the loop.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveEntries(tran, caller);
            if (results == null)
                return;

            if (results.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell parent_item_cell = null;

                CellFields cf_api = new CellFields();
                cf_api.Add("name");
                cf_api.Add("value");
                cf_api.Add("expanded_target_path");
                Microcell microcell_api = new Microcell(cf_api);

                // Sentinel that sends the first row into the change branch, where the cell is
                // created; it assumes no row carries Int32.MaxValue as its id.
                int current_application_id = Int32.MaxValue;

                foreach (MyView result in results)
                {
                    // Value throws when the first column was DBNull, so every row needs an
                    // application id.
                    int new_application_id = result._application_id.Value;

                    if (current_application_id != new_application_id)
                    {
                        // The finished cell is written before current_application_id moves on, so
                        // SetCell still gets the id its entries belong to; on the first change
                        // there is nothing to write, so the cell is created instead.
                        if (parent_item_cell != null)
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, parent_item_cell, caller);
                        else
                            parent_item_cell = new Cell(cf);

                        parent_item_cell.Recycle();
                        parent_item_cell.RAG = this.rag;

                        current_application_id = new_application_id;
                    }

                    microcell_api["name"] = result._name;
                    microcell_api["value"] = result._value;
                    microcell_api["expanded_target_path"] = result._expanded_target_path;

                    parent_item_cell.Add(microcell_api);
                }

                // Writes the last application's cell, which no later id change flushes; the id
                // here is real because at least one row was read.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, parent_item_cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {

            public string _name;
            public string _value;
            public System.Nullable<int> _application_id;
            public string _expanded_target_path;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();

                int column = 0;
                // Columns are read by position 0 to 3, the pre-increment advancing before each
                // read. The casts unbox, so column 0 must be a boxed int and the rest strings, and
                // DBNull becomes null.
                instance._application_id = aValues[column] == DBNull.Value ? new System.Nullable<Int32>() : (Int32)aValues[column];
                instance._name = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];
                instance._value = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];
                instance._expanded_target_path = aValues[++column] == DBNull.Value ? null : (System.String)aValues[column];

                return instance;
            }

            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
			{
				return;
			}

            protected override void Unmarshal(Transaction aTran)
			{
				return;
			}

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
			{
				// CreateCommand runs first so tran.Cmd exists for the text below; {APP_IDS} is
				// swapped for caller.ApplicationIDs by plain text replacement.
				tran.CreateCommand();

                string sSQL = ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.GINA_001.sql");
                sSQL = sSQL.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sSQL;
				tran.Cmd.CommandType = CommandType.Text;
				
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
		}
	}
}
