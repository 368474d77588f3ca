/*
 * Reports the files returned by an embedded SQL query for each application, with their version
 * data and the COM component each row names as consumed. Rows are grouped by application id into
 * one reused Cell. A group is sent to the report when the id changes, and the last group is sent
 * after the loop. The grouping is correct only if the query returns each application's rows
 * together.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    class W7_MSMQ_001 : RulePropertiesImplementation
    {
        public W7_MSMQ_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] files = MyView.RetrieveCplFiles(tran, caller);

            if (files == null) return;

            if (files.Length > 0)
            {
                // FN and TP name two fields both where the fields are declared and where the
                // Microcell is filled, so the two uses cannot drift apart.
                const string FN = "filename";
                const string TP = "target_path";
                CellFields cf = new CellFields();
                Cell cell = null;

                CellFields microcell_field = new CellFields();
                microcell_field.Add(FN);
                microcell_field.Add(TP);
                microcell_field.Add("version");
                // version_number is declared Long to match the nullable Int64 read from the
                // database.
                microcell_field.Add("version_number", ValueTypeEnum.Long);
                microcell_field.Add("com_component_consumed");
                Microcell microcell = new Microcell(microcell_field);

                // Example with ids 3, 7, 7: row one opens 3, row two sends 3 and opens 7, row
                // three joins 7, and the call after the loop sends 7.
                int prev = int.MaxValue;

                foreach (MyView y in files)
                {
                    Int32 current = y._application_id.Value;
                    if (prev != current)
                    {
                        if (cell != null) // Don't want a cell if we never find anything
                        {
                            caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);   
                        }
                        else
                        {
                            // Created only for the first group; every later group reuses this cell
                            // after Recycle.
                            cell = new Cell(cf);    
                        }

                        cell.Recycle();
                        cell.RAG = rag;
                        prev = current;
                    }
                    microcell[FN] = y._long_filename;
                    microcell[TP] = y._target_path;
                    microcell["version"] = y._version;
                    microcell["version_number"] = y._version_number;
                    // com_component_consumed is filled from the last column read, _fname.
                    microcell["com_component_consumed"] = y._fname;
                    cell.Add(microcell);
                }

                // Sends the final group; files is non-empty, so cell has been created.
                caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #region Inner Class MyView

        /// <summary>
        /// Represents a deferred group, as a view on the database.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region Columns

            public Int32?  _application_id = null;
            public String  _long_filename;
            public String  _target_path;
            public String  _version;
            public Int64?     _version_number;
            public String  _fname;

            #endregion

            #region MarshalByValue Methods

            /// <summary>
            /// Positions: 0 application_id, 1 long_filename, 2 target_path, 3 version, 4
            /// version_number, 5 fname. Any DBNull becomes null, and a non-null version_number must
            /// be boxed as a 64-bit integer or the cast throws InvalidCastException.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int ordinal = 0;
                view._application_id = (aValues[ordinal] != DBNull.Value) ? (System.Int32?) aValues[ordinal] : null;
                view._long_filename = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._target_path = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._version = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._version_number = (aValues[++ordinal]==DBNull.Value) ? null : (System.Int64?) aValues[ordinal];
                view._fname = (aValues[++ordinal] == DBNull.Value) ? null : (System.String)aValues[ordinal];
                
                return view;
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
            #endregion

            #region Generated 'Finder' Methods

            /// <summary>
            /// Loads the query from an embedded resource and replaces {APP_IDS} with the caller's
            /// id list as text before it runs.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string a = Resource.GetStringResource("BriveTor.ASM.Win7.ENVIRO.W7_MSMQ_001.sql");
                a = a.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = a;    
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }
        #endregion
    }
}
