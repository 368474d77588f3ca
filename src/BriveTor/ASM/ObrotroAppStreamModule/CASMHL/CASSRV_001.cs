/*
 * For each application, reports service entries from a query: display name, file name, start type
 * and description. ProcessApplications gets rows from MyView.RetrieveGUIServices and walks them in
 * order. It collects each run of rows with the same application ID into one reused Cell and writes
 * that Cell with SetCell when the ID changes. The last group is written after the loop. The file
 * name is passed through FileName and its LongName is reported instead of the raw column value.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.MSI;
using BriveTor.ASM.BusinessLogic.Properties;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASSRV_001 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        public CASSRV_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveGUIServices(tran, caller);

            // A null result returns without writing. An empty array skips the block below, so
            // nothing is written.
            if (views == null) return;

            if (views.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell cell = null;

                // Sets the column layout of each entry. All four columns keep the default value
                // type.
                CellFields microcell_format = new CellFields();
                microcell_format.Add("display_name");
                microcell_format.Add("filename");
                microcell_format.Add("start_type");
                microcell_format.Add("description");
                 
                // One Microcell is reused for every row, with its fields overwritten before each
                // cell.Add.
                Microcell mc = new Microcell(microcell_format);
                // Int32.MaxValue means no application has been seen yet, so the first row opens a
                // group.
                int last_application_id = Int32.MaxValue;
                int application_id;
                foreach (MyView view in views)
                {
                    application_id = view._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        // When the ID changes, the finished group is written under the previous
                        // ID. The first time through, no cell exists yet, so one is created.
                        if (cell != null) caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else cell = new Cell(cf);

                        // The same Cell is recycled for each new application and given this rule's
                        // RAG value.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        last_application_id = application_id;
                    }

                    mc["display_name"] = view._display_name;
                    // The raw filename column is wrapped in FileName, and its LongName is what the
                    // report shows.
                    mc["filename"] = new FileName(view._filename).LongName;
                    // ToString is called directly on the start type, so the query must supply a
                    // non-null start type on every row.
                    mc["start_type"] = view._start_type.ToString();
                    mc["description"] = view._description;
                    

                    cell.Add(mc);
                }
                // Writes the last application's group, which the loop leaves pending. Because
                // views is not empty, cell has been created by this point.
                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);

            }
        }

        private class MyView: View<MyView>
        {
            #region private members

            public int? _application_id = null;
            public string _display_name;
            public string _filename;
            public string _start_type;
            public string _description;
            #endregion

            #region object factory

            /// <summary>
            /// Reads five columns by position: application ID, display name, filename, start type
            /// and description. DBNull becomes null, and the query must return the columns in this
            /// order.
            /// </summary>
            protected new static MyView ObjectFactory(Object[] aValues)
            {
                MyView _inst = new MyView();

                int _idx = 0;

                _inst._application_id = aValues[_idx] == DBNull.Value ? (int?)null : (int)aValues[_idx]; ;
                _inst._display_name = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._filename = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._start_type = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._description = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];

                return _inst;
            }

            /// <summary>
            /// No parameters are bound; the application IDs reach the query as text substituted
            /// into the SQL.
            /// </summary>
            static protected new void BindParams(Transaction aTran)
            {
            }

            #endregion

            #region public class methods

            #endregion

            #region protected interface methods


            #region Marshaling - MAC Actions on instance must be complemented in Marshal

            protected override void Marshal(Transaction aTran)
            {
            }
            #endregion //Marshaling

            #region Unmarshaling - MAC Actions on instance must be complemented in Unmarshal

            protected override void Unmarshal(Transaction aTran)
            {
            }
            #endregion //Unmarshaling

            #endregion //protected interface methods

            #region Local Constants

            #endregion //Local Constants

            /// <summary>
            /// Builds the command from the CASSRV_001.sql resource and replaces {APP_IDS} with
            /// caller.ApplicationIDs. It then runs the command as text, passing the caller's
            /// callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSRV_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
