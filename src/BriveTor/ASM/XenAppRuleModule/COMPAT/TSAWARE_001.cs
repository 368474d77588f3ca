/*
 * Reports, for each application in the caller's set, the rows an embedded SQL query returns, with
 * the API name list supplied by Common.TSAwareAPICalls(). Rows become one report cell per
 * application and one microcell per row holding filename, target path, version, numeric version
 * and name. ProcessApplications walks MyView's rows in order and writes a cell through
 * caller.Report.SetCell each time the application id changes and once after the loop. MyView fills
 * the query's placeholders, executes it asynchronously and maps every row with ObjectFactory.
 */
using System;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    class TSAWARE_001 : RulePropertiesImplementation
    {
        public TSAWARE_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Returns quietly on null and writes nothing for zero rows. Because grouping compares each
        /// id only with the previous one, rows must be ordered so each application's rows are
        /// contiguous.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // retrieve
            MyView[] results =
                MyView.RetrieveCplFiles(tran, caller);

            // check result
            if (results == null)
                return;

            // produce report
            if (results.Length > 0)
            {
                // Nothing is added here; the content of a cell is its microcells.
                CellFields cell_fields = new CellFields();

                // output fields: 
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add(MyView.FieldnameLongFilename);
                microcell_fields.Add(MyView.FieldnameTargetPath);
                microcell_fields.Add(MyView.FieldnameVersion);
                // Long type matches the long? version number from MyView.
                microcell_fields.Add(MyView.FieldnameVersionNumber, ValueTypeEnum.long_type);
                microcell_fields.Add(MyView.FieldnameName);
                // Reused for every row: its five values are overwritten, then it is added to the
                // cell.
                Microcell microcell = new Microcell(microcell_fields);
                // int.MaxValue is the starting marker, so the first row opens a cell.
                int prev_appid = int.MaxValue;
                int id;
                foreach (MyView result in results)
                {
                    // create next cell if new app id
                    id = result._application_id.Value;
                    // Value throws InvalidOperationException for a row with no application id. On
                    // an id change, the cell so far is written under the previous id and then
                    // reused; on the first row it is created.
                    if (prev_appid != id)
                    {
                        // output existing cell
                        if (cell != null)
                            caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        // Happens for the fresh cell and for each written one, with RAG reset from
                        // rag before rows for the next application are added.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_appid = id;
                    }

                    // prepare microcell
                    microcell[MyView.FieldnameLongFilename] = result._long_filename;
                    microcell[MyView.FieldnameTargetPath] = result._target_path;
                    microcell[MyView.FieldnameVersion] = result._version;
                    microcell[MyView.FieldnameVersionNumber] = result._version_number;
                    microcell[MyView.FieldnameName] = result._fname;

                    cell.Add(microcell);
                }

                // output last cell
                caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Typed holder for one row; the Fieldname constants are the microcell column names.
        /// </summary>
        private class MyView : View<MyView>
        {
            public const string FieldnameLongFilename = "filename";
            public const string FieldnameTargetPath = "target_path";
            public const string FieldnameVersion = "version";
            public const string FieldnameVersionNumber = "version_number";
            public const string FieldnameName = "name";

            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;

            public MyView()
            {
            }

            /// <summary>
            /// Column order read here is application id, long filename, target path, version,
            /// version number, name. DBNull becomes null. A non-int id or non-long version number
            /// fails the unboxing cast with InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myview = new MyView();
                int idx = 0;

                myview._application_id = (aValues[idx] != DBNull.Value) ? (int?)aValues[idx] : null;
                myview._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._version_number = (aValues[++idx] != DBNull.Value) ? (long?)aValues[idx] : null;
                myview._fname = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

                return myview;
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

            /// <summary>
            /// Creates the command first, then sets its text to the resource query with {APP_IDS}
            /// and {API_CALLS} replaced at every occurrence.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string qc = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.TSAWARE_001.sql");
                qc = qc.Replace("{APP_IDS}", caller.ApplicationIDs);
                // The API list comes from the shared Common.TSAwareAPICalls() instead of a list
                // built here.
                qc = qc.Replace("{API_CALLS}", Common.TSAwareAPICalls());
                tran.Cmd.CommandText = qc;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // Runs with the caller's callback and poll interval and returns the rows as MyView
                // objects.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
