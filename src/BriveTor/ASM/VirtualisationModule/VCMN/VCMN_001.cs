/*
 * Collects, for each application in the caller's list, the files returned by an embedded SQL
 * query, one microcell per row holding target path, long filename, version and OS version. The
 * nested MyView loads the query text, splices in the caller's application ids, runs it and maps
 * each result row through ObjectFactory. ProcessApplications then walks the rows. It gathers
 * consecutive rows with the same application id into one reused Cell, writing that cell to the
 * report with SetCell each time the id changes and once more at the end.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule.VCMN
{
    internal class VCMN_001 : RulePropertiesImplementation
    {
        public VCMN_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        /// <summary>
        /// Example: rows with application ids 5, 5, 9 give a two-microcell cell, written for 5 when
        /// the 9 row arrives, and then a one-microcell cell written for 9 after the loop. Rows are
        /// grouped only while they are adjacent, so the query is relied on to return them ordered
        /// by application id.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] dependantFiles = MyView.RetrieveFiles(tran, caller);
            // A null result and an empty array both leave the report untouched for this rule.
            if (dependantFiles == null)
                return;
            if (dependantFiles.Length > 0)
            {
                CellFields microcellFields = new CellFields();

                Cell cell = null;
                CellFields microFields = new CellFields();

                microFields.Add("target_path");
                microFields.Add("long_filename");
                microFields.Add("version");
                microFields.Add("os_version");

                // A single microcell is refilled for every row and handed to cell.Add each time.
                Microcell micro = new Microcell(microFields);

                // Starts at int.MaxValue so the first row counts as a new application and creates
                // the cell.
                int currAppID = int.MaxValue;

                foreach (MyView row in dependantFiles)
                {
                    if (currAppID != row._application_id.Value)
                    {
                        if (cell == null)
                        {
                            cell = new Cell(microcellFields);
                        }
                        else
                        {
                            // Reached only when a previous application's rows are complete; it
                            // writes them before the cell is reused.
                            caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        // One Cell object serves every application: it is recycled and given this
                        // rule's rag before the first row of each new application is added.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        currAppID = row._application_id.Value;
                    }
                    micro["target_path"] = row._target_path;
                    micro["long_filename"] = row._longfilename;
                    micro["version"] = row._version;
                    micro["os_version"] = row._os_version;
                    cell.Add(micro);
                }

                // Writes the last application's cell, which no id change inside the loop has
                // written.
                if ((cell != null) && (cell.MicrocellCount > 0))
                {
                    caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }
        private class MyView : View<MyView>
        {
            public string _target_path;
            public string _longfilename;
            public string _version;
            public string _os_version;
            public int? _application_id = null;
            public long? _version_number = null;
            public long? _os_version_number = null;

            static protected MyView ObjectFactory(object[] aValues)
            {
                MyView retval = new MyView();
                int counter = 0;

                // Column order is fixed: application id, target path, long filename, version,
                // version number, OS version, OS version number. DBNull becomes null, and a
                // present id or number must arrive boxed as exactly int or long, since unboxing to
                // any other type throws.
                retval._application_id = (aValues[counter] != System.DBNull.Value) ? (int?)((int)aValues[counter]) : (int?)null;
                retval._target_path = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._longfilename = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._version = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._version_number = (aValues[++counter] != System.DBNull.Value) ? (long?)((long)aValues[counter]) : (long?)null;
                retval._os_version = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._os_version_number = (aValues[++counter] != System.DBNull.Value) ? (long?)((long)aValues[counter]) : (long?)null;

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

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                var sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VCMN.VCMN_001.sql");
                // The application id list is placed straight into the SQL text, which is why
                // BindParams has nothing to bind.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
