/*
 * Gathers, per application, files returned by an embedded SQL query, one microcell per row holding
 * filename, target path, version text and a numeric version. MyView.RetrieveCplFiles loads the
 * query, substitutes the caller's application ids and runs it, with ObjectFactory mapping each
 * row. ProcessApplications collects adjacent rows with the same application id into one reused
 * Cell. It writes the cell with SetCell when the id changes and writes the final group after the
 * loop.
 */
using System;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.VirtualisationModule.VRUNTIM
{
    [AppVVersion(AppVVersion.AppVMinor_4_6_Update_23)]
    internal class VJAVAEXE_001 : RulePropertiesImplementation
    {
        public VJAVAEXE_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Rows are grouped only while they are consecutive, so each application gets a single
        /// SetCell call when the query returns rows ordered by application id.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] depfiles = MyView.RetrieveCplFiles(tran, caller);
            // A null or empty result reports nothing.
            if (depfiles == null)
                return;
            if (depfiles.Length > 0)
            {
                CellFields microcellFields = new CellFields();
                Cell cell = null;
                CellFields microFields = new CellFields();

                microFields.Add("filename");
                microFields.Add("target_path");
                microFields.Add("version");
                // version_number is the only field added with an explicit type, Double; the other
                // three are added without one.
                microFields.Add("version_number", ValueTypeEnum.Double);

                Microcell micro = new Microcell(microFields);

                // The sentinel sends the first row into the new-application branch, which creates
                // the cell.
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
                            // Writes the previous application's rows before the cell is recycled
                            // for the new id.
                            caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        // All applications share this cell; it is recycled and given the rule's
                        // rag each time the id changes.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        currAppID = row._application_id.Value;
                    }
                    micro["filename"] = row._long_filename;
                    micro["target_path"] = row._target_path;
                    micro["version"] = row._version;
                    // The row's long? version number, which may be null, is placed in the
                    // Double-typed field.
                    micro["version_number"] = row._version_number;
                    cell.Add(micro);
                }
                // Writes the last application's group, which no id change has written.
                caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
        private class MyView : View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;

            public int? _application_id = null;
            public long? _version_number = null;

            static protected MyView ObjectFactory(object[] aValues)
            {
                MyView retval = new MyView();
                int counter = 0;
                // Column order: application id, long filename, target path, version, version
                // number. DBNull becomes null, and present id and version number values must be
                // boxed as exactly int and long.
                retval._application_id = (aValues[counter] != System.DBNull.Value) ? (int?)((int)aValues[counter]) : (int?)null;
                retval._long_filename = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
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
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                var sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VRUNTIM.VJAVAEXE_001.sql");
                // Application ids are written into the SQL text directly, so BindParams binds
                // nothing.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
