/*
 * For each application, reports registration-style entries from a query: target path, component,
 * clsid, description, value, version text and numeric version. ProcessApplications takes rows from
 * MyView.RetrieveFiles and groups consecutive rows with equal application IDs into one reused
 * Cell. Each group is written with SetCell when the ID changes, and the final group is written
 * after the loop if it holds entries. ObjectFactory fixes the column order the query must return.
 * Rows for one application must be adjacent, because a later repeat of an ID starts a separate
 * group that is written again.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.Properties;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASSUR_003 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        public CASSUR_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveFiles(tran, caller);

            // A null result returns without writing anything. An empty array also writes nothing,
            // because the block below is skipped.
            if (views == null) return;

            if (views.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell cell = null;

                CellFields microcell_format = new CellFields();
                microcell_format.Add("target_path");
                microcell_format.Add("component");
                microcell_format.Add("clsid");
                microcell_format.Add("description");
                microcell_format.Add("value");
                microcell_format.Add("version");
                // version_number is the only column marked Numeric; the other six use the default
                // type.
                microcell_format.Add("version_number", ValueTypeEnum.Numeric);
                    
                // One Microcell is reused: all seven fields are overwritten for each row before it
                // is added to the cell.
                Microcell mc = new Microcell(microcell_format);
                // Int32.MaxValue stands for no current application, so the first row always opens
                // a group.
                int last_application_id = Int32.MaxValue;
                int application_id;
                foreach (MyView view in views)
                {
                    application_id = view._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        // Writes the previous application's cell when the ID changes. On the first
                        // row there is nothing to write, so the Cell is created here instead.
                        if (cell != null) caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else cell = new Cell(cf);

                        // The same Cell object is recycled for each application and stamped with
                        // this rule's RAG value.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        last_application_id = application_id;
                    }

                    mc["target_path"] = view._target_path;
                    mc["component"] = view._component;
                    mc["clsid"] = view._clsid;
                    mc["description"] = view._description;
                    mc["value"] = view._value;
                    mc["version"] = view._version;
                    // _version_number is nullable, so a missing number is passed on as null, not
                    // 0.
                    mc["version_number"] = view._version_number;

                    cell.Add(mc);
                }
                // The loop leaves the last group unwritten. This call writes it, but only when a
                // cell exists and holds at least one entry.
                if (cell != null && cell.MicrocellCount > 0)
                {
                    caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                }
            }
        }

        private class MyView : View<MyView>
        {
            #region private members

            public int? _application_id = null;
            public string _target_path;
            public string _component;
            public string _clsid;
            public string _description;
            public string _value;
            public string _version;
            public Int64? _version_number = null;
            #endregion

            #region object factory

            /// <summary>
            /// Reads eight columns by position: application ID, target path, component, clsid,
            /// description, value, version, version number. DBNull becomes null. The last column
            /// must be a boxed 64-bit integer, because unboxing to long accepts no other type.
            /// </summary>
            protected new static MyView ObjectFactory(Object[] aValues)
            {
                MyView _inst = new MyView();

                int _idx = 0;

                _inst._application_id = aValues[_idx] == DBNull.Value ? (int?)null : (int)aValues[_idx]; ;
                _inst._target_path = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._component = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._clsid = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._description = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._value = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._version = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._version_number = aValues[++_idx] == DBNull.Value ? (long?)null : (long)aValues[_idx];

                return _inst;
            }

            /// <summary>
            /// No parameters are bound; the only input is the application ID text substituted into
            /// the SQL.
            /// </summary>
            static protected new void BindParams(Transaction aTran)
            {
            }

            #endregion

            #region public class methods

            #endregion

            #region protected interface methods


            #region Marshaling - MAC Actions on instance must be complemented in Marshal

            /// <summary>
            /// Marshal and Unmarshal are empty overrides, so this view does no marshaling of its
            /// own.
            /// </summary>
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
            /// Creates a text command from the CASSUR_003.sql resource, with caller.ApplicationIDs
            /// substituted literally for {APP_IDS}. It then runs the command using the caller's
            /// progress callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSUR_003.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
