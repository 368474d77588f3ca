/*
 * Lists files per application from an embedded SQL query, each as a microcell of filename, target
 * path and file version. MyView.RetrieveMyView builds and runs the query under a lock on the
 * MyView type, and ObjectFactory maps each row. ProcessApplications groups adjacent rows that
 * share an application id into one reused Cell. It sends each finished group to the report with
 * SetCell and makes a final call for the last group after the loop.
 */
using System;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using sysio = System.IO;

namespace BriveTor.ASM.VirtualisationModule.VCMN
{
    internal class VFNT_001 : RulePropertiesImplementation
    {
        public VFNT_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        /// <summary>
        /// Groups form only from adjacent rows, so a query ordered by application id yields one
        /// SetCell per application; an id that reappears later gets a second call.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] depfiles = MyView.RetrieveMyView(tran, caller);
            // A null or empty result reports nothing for this rule.
            if (depfiles == null)
                return;
            if (depfiles != null && depfiles.Length > 0)
            {
                CellFields microcellFields = new CellFields();
                Cell cell = null;
                CellFields microFields = new CellFields();

                microFields.Add("filename");
                microFields.Add("target_path");
                microFields.Add("file_version");

                Microcell micro = new Microcell(microFields);

                // int.MaxValue makes the first row start a new group, which is when the cell is
                // created.
                int currAppID = int.MaxValue;

                foreach (MyView row in depfiles)
                {
                    if (currAppID != row._application_id.Value)
                    {
                        if (cell == null)
                        {
                            cell = new Cell(microcellFields);
                        }
                        else
                        {
                            // Writes the finished application's rows before the cell is recycled
                            // for the next one.
                            caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        // The same Cell is recycled and given this rule's rag at the start of each
                        // application.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        currAppID = row._application_id.Value;
                    }
                    // micro is one shared object refilled per row before cell.Add; the row's
                    // _version feeds the file_version field.
                    micro["filename"] = row._file;
                    micro["target_path"] = row._target_path;
                    micro["file_version"] = row._version;
                    cell.Add(micro);
                }
                // Reached only after at least one row was processed, so cell is set here; it
                // writes the last group.
                caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
        internal class MyView : View<MyView>
        {
            public string _file;
            public string _target_path;
            public string _version;

            public int? _application_id = null;
            public long? _version_number = null;

            static protected MyView ObjectFactory(object[] aValues)
            {
                MyView retval = new MyView();
                int counter = 0;
                // Columns are read in the order application id, file, target path, version,
                // version number. DBNull maps to null, and present id and number values must be
                // boxed as exactly int and long.
                retval._application_id = (aValues[counter] != System.DBNull.Value) ? (int?)((int)aValues[0]) : (int?)null;
                retval._file = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._target_path = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._version = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._version_number = (aValues[++counter] != System.DBNull.Value) ? (long?)((long)aValues[counter]) : (long?)null;
                return retval;
            }
            static protected void BindParams(Transaction aTran)
            {
                // No params for this view
            }

            // Marshalling code - the in-memory structure is already declared public here	
            protected override void Marshal(Transaction aTran) { /* Nothing needed here */
            }
            // Unmarshalling code - the in-memory structure is already declared public here
            protected override void Unmarshal(Transaction aTran) { /* Nothing needed here */
            }
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                string sql;

                // Only one thread at a time can create the command, set its text and run it
                // through this method.
                lock (typeof(MyView))
                {
                    tran.CreateCommand();
                    sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VCMN.VFNT_001.sql");
                    // The caller's application ids are inserted directly into the SQL text rather
                    // than bound as parameters.
                    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }
    }
}
