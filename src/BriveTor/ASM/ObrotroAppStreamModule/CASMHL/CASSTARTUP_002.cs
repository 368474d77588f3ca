/*
 * Reports each application's startup entries: the file name, version, version number, target path,
 * type and value. It loads an embedded SQL query scoped to the caller's application ids and maps
 * each row by position into a MyView. Consecutive rows with the same application id are gathered
 * into one reused Cell, which is written to the report with SetCell whenever the id changes and
 * once more at the end if it holds entries.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

// rule CASSTARTUP_002
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASSTARTUP_002 : RulePropertiesImplementation
    {
        public CASSTARTUP_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        #region Per View Data Access Functions
        /// <summary>
        /// Row type for the startup query, with seven columns in order: application id, long file
        /// name, version, version number, target path, type and path.
        /// </summary>
        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _version;
            public long _version_number = 0;
            public string _target_path;
            public string _type;
            public string _path;

            public MyView() { }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView item = new MyView();
                int i = 0;
                item._application_id = aValues[i] != DBNull.Value ? (int?)aValues[i] : null;
                item._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                // A null version number becomes 0. Unboxing with (long) requires the column to
                // arrive as a 64-bit integer, and a 32-bit value throws InvalidCastException.
                item._version_number = aValues[++i] == DBNull.Value ? 0L : (long)aValues[i];
                item._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._type = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                return item;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }

            /// <summary>
            /// Retrieve all startup entries that are in scope
            /// for this transaction.
            /// 
            /// CARE: This function uses asynchronous callbacks to check for a stop request
            /// during the SQL processing otherwise a long running
            /// query cannot be aborted.
            /// </summary>
            /// <param name="tran">Transaction context.</param>
            /// <param name="caller">Report generator supplying the application ids.</param>
            /// <returns>Array of startup entries</returns>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                // CreateCommand must run before tran.Cmd is given its text and type. The callback
                // arguments let a stop request cut the query short.
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSTARTUP_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
        #endregion

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveFiles(tran, caller);
            // A null result stops processing, and an empty array writes nothing.
            if (results == null) { return; };
            if (results.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // Define cell fields
                CellFields fields = new CellFields();
                fields.Add("filename");
                fields.Add("version");
                // version_number is declared with the VERSION_NUMBER value type, unlike the plain
                // string version field.
                fields.Add("version_number", ValueTypeEnum.VERSION_NUMBER);
                fields.Add("target_path");
                fields.Add("type");
                fields.Add("value");
                Microcell mc = new Microcell(fields);
                // The int.MaxValue sentinel forces the first row to open a group. Grouping assumes
                // rows for each application id arrive together, for example 3, 3, 8 rather than 3,
                // 8, 3.
                int current = int.MaxValue;
                foreach (MyView result in results)
                {
                    // Throws InvalidOperationException if a row's application id is null.
                    int new_app_id = result._application_id.Value;
                    if (current != new_app_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        current = new_app_id;
                    }
                    mc["filename"] = result._long_filename;
                    mc["version"] = result._version;
                    mc["version_number"] = result._version_number;
                    mc["type"] = result._type;
                    mc["target_path"] = result._target_path;
                    // Doubled backslashes collapse to single ones, so C:\\App\\run.exe becomes
                    // C:\App\run.exe. A null path throws NullReferenceException here.
                    mc["value"] = result._path.Replace(@"\\",@"\");
                    cell.Add(mc);
                }
                // The last group is written only when it has entries. Because results is
                // non-empty, cell is non-null by this point, and the count check is the part that
                // decides.
                if (cell != null && cell.MicrocellCount > 0)
                {
                    caller.Report.SetCell(tran, current, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }
    }
}
