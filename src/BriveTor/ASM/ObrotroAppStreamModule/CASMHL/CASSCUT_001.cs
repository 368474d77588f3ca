/*
 * For each application, collects the rows of a query into a list of entries and writes them to the
 * report; each entry holds a filename, target path, version text and numeric version.
 * ProcessApplications calls MyView.RetrieveEntries, which loads SQL from an embedded resource,
 * inserts the caller's application IDs and runs the query. ObjectFactory reads each row's columns
 * by position into a MyView. The loop gathers consecutive rows with the same application ID into
 * one Cell and writes each finished Cell with SetCell. This grouping needs the query to return
 * each application's rows together.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASSCUT_001 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        public CASSCUT_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveEntries(tran, caller);

            // A null result returns with nothing written. An empty array also writes nothing,
            // because the block below needs at least one row.
            if (views == null) return;

            if (views != null && views.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell cell = null;

                // Sets the column layout shared by every entry. Only version_number is marked
                // Numeric; the other three columns use the default type.
                CellFields microcell_format = new CellFields();
                microcell_format.Add("filename");
                microcell_format.Add("target_path");
                microcell_format.Add("version");
                microcell_format.Add("version_number", ValueTypeEnum.Numeric);

                // One Microcell is reused for every row: its four fields are overwritten before
                // each call to cell.Add.
                Microcell mc = new Microcell(microcell_format);
                // Int32.MaxValue marks that no application has been seen yet, so the first row
                // starts a group and creates the Cell.
                int last_application_id = Int32.MaxValue;
                int application_id;
                foreach (MyView view in views)
                {
                    application_id = view._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        // A change of application ID means the previous group is complete, so it
                        // is written under that previous ID. On the first row nothing is pending,
                        // so the Cell is created instead. Example: for IDs 5, 5, 7, the cell for 5
                        // is written when 7 arrives, and the cell for 7 is written after the loop.
                        if (cell != null) caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller); else cell = new Cell(cf);
                     
                        // The single Cell object is recycled and reused for each application and
                        // takes this rule's RAG value every time.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        last_application_id = application_id;
                    }

                    mc["filename"] = view._long_filename;
                    mc["target_path"] = view._target_path;
                    mc["version"] = view._version;
                    mc["version_number"] = view._version_number;

                    cell.Add(mc);
                }
                // The loop never writes the last group, so it is written here. Because views is
                // not empty, cell has been created by this point.
                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        internal class MyView: View<MyView>
        {
            #region private members

            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public Int64? _version_number = null;
            #endregion

            #region object factory

            /// <summary>
            /// Maps one row by column position: application ID, long filename, target path,
            /// version, then version number. DBNull becomes null. Unboxing to long only works on a
            /// boxed 64-bit integer, so the last column must come back as one.
            /// </summary>
            protected new static MyView ObjectFactory(Object[] aValues)
            {
                MyView _inst = new MyView();

                int _idx = 0;

                _inst._application_id = aValues[0] == DBNull.Value ? (int?)null : (int)aValues[_idx];
                _inst._long_filename = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._target_path = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._version = aValues[++_idx] == DBNull.Value ? null : (string)aValues[_idx];
                _inst._version_number = aValues[++_idx] == DBNull.Value ? (long?)null : (long)aValues[_idx];

                return _inst;
            }

            /// <summary>
            /// Nothing is bound here: the query's only input is the application ID text placed into
            /// the SQL.
            /// </summary>
            static protected new void BindParams(Transaction aTran)
            {
            }

            #endregion

            #region public class methods

            #endregion

            #region protected interface methods

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            #endregion

            /// <summary>
            /// Builds a text command from the CASSCUT_001.sql resource and puts
            /// caller.ApplicationIDs in place of the {APP_IDS} placeholder as literal text. It then
            /// runs the command with the caller's progress callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSCUT_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
