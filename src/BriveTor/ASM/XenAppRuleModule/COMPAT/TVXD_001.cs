/*
 * Reports, for each application in the caller's set, the rows of an embedded SQL query, as one
 * report cell per application with a microcell per row. Each microcell holds filename, location,
 * version and numeric version. ProcessApplications walks the rows from MyView.Retrieve16BitEntries
 * in order and writes a cell through caller.Report.SetCell when the application id changes and
 * after the last row. Unlike the rules that fill an API name list, only {APP_IDS} is replaced in
 * this query.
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
    class TVXD_001 : RulePropertiesImplementation
    {
        public TVXD_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Null or empty results write nothing. Each run of adjacent rows with one application id
        /// becomes a cell, so the query must return rows grouped by application.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // retrieve
            MyView[] results =
                MyView.Retrieve16BitEntries(tran, caller);

            // check result
            if (results == null)
                return;

            // produce report
            if (results.Length > 0)
            {
                // Empty field set; the microcells hold the data.
                CellFields cell_fields = new CellFields();

                // output fields: 
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add(MyView.FieldnameFilename);
                microcell_fields.Add(MyView.FieldnameLocation);
                microcell_fields.Add(MyView.FieldnameVersion);
                // Declared long to match the long? version number in MyView.
                microcell_fields.Add(MyView.FieldnameVersionNumber, ValueTypeEnum.long_type);
                // Four-column microcell, refilled for each row before being added.
                Microcell microcell = new Microcell(microcell_fields);
                // int.MaxValue means no application yet, so the first row opens a cell.
                int prev_appid = int.MaxValue;
                int id;
                foreach (MyView result in results)
                {
                    // create next cell if new app id
                    id = result._application_id.Value;
                    // A missing application id makes Value throw InvalidOperationException. A
                    // changed id sends the current cell under the old id and reuses the object;
                    // the first row creates it.
                    if (prev_appid != id)
                    {
                        // output existing cell
                        if (cell != null)
                            caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        // Runs for new and just-written cells, and RAG is taken from rag for each
                        // application.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_appid = id;
                    }

                    // prepare microcell
                    microcell[MyView.FieldnameFilename] = result._filename;
                    // The location column is filled from the row's target path.
                    microcell[MyView.FieldnameLocation] = result._targetpath;
                    microcell[MyView.FieldnameVersion] = result._version;
                    microcell[MyView.FieldnameVersionNumber] = result._version_number;
                    

                    cell.Add(microcell);
                }

                // output last cell
                caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }
        
        /// <summary>
        /// Typed holder for one query row with four reported columns and the application id.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public const string FieldnameFilename = "filename";
            public const string FieldnameLocation = "location";
            public const string FieldnameVersion = "version";
            public const string FieldnameVersionNumber = "version_number";

            public int? _application_id = null;
            public string _targetpath;
            public string _filename;
            public string _version;
            public long? _version_number = null;
            

            public MyView()
            {
            }

            /// <summary>
            /// Reads application id, then target path, then filename, then version and version
            /// number, so the query must select target path before filename. DBNull maps to null.
            /// Non-int ids or non-long version numbers throw InvalidCastException on unboxing.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myview = new MyView();
                int idx = 0;

                myview._application_id = (aValues[idx] != DBNull.Value) ? (int?)aValues[idx] : null;
                myview._targetpath = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._version_number = (aValues[++idx] != DBNull.Value) ? (long?)aValues[idx] : null;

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
            /// CreateCommand is called before tran.Cmd is set. The resource query has {APP_IDS}
            /// replaced by caller.ApplicationIDs at every occurrence, and it runs with the caller's
            /// callback and poll interval.
            /// </summary>
            public static MyView[] Retrieve16BitEntries(Transaction tran, ReportDataGenerator caller)
            {
                // now bring in all view for caller

                tran.CreateCommand();


                // call to retrieve 16 bit entries
                string qc = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.TVXD_001.sql");
                qc = qc.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = qc;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
