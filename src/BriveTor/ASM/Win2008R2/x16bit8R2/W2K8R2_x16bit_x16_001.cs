/*
 * Reports COM server registrations per application, gathered from two sources. Registry rows are
 * those whose key ends in InprocServer or LocalServer, compared case-insensitively. Further class
 * rows come from an embedded SQL resource. If either query returns null, nothing is reported.
 * Otherwise both row sets are merged and sorted by application id. A single Cell is then filled
 * and written with SetCell each time the application id changes, and once more after the last row.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;
using System;
using System.Collections.Generic;
using System.Text;


namespace BriveTor.ASM.Win2008R2.x16bit8R2
{
    
    class W2K8R2_x16bit_x16_001 : RulePropertiesImplementation
    {
        public W2K8R2_x16bit_x16_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Nothing is reported when either query returns null, even if the other returned rows.
            MyView[] Ar1 = MyView.RetrieveRegEntries(tran, caller);

            if (Ar1 == null)
                return;

            MyView[] Ar2 = MyView.RetrieveClassEntries(tran, caller);
            if (Ar2 == null)
                return;

            List<MyView> results = new List<MyView>();
            if (Ar1 != null)
            {
                results.AddRange(Ar1);
            }
            if (Ar2 != null)
            {
                results.AddRange(Ar2);
            }

            // List.Sort is not stable, so rows with the same application id may lose their query
            // order.
            results.Sort(new MyViewComparer());
            if (results.Count > 0)
            {
                CellFields cellFields = new CellFields();
                Cell cell = null;
                CellFields _16bitDllCellFields = new CellFields();
                _16bitDllCellFields.Add("component");
                _16bitDllCellFields.Add("location");
                _16bitDllCellFields.Add("context");
                Microcell microcell = new Microcell(_16bitDllCellFields);
                // Int32.MaxValue stands for "no group yet", so the first row opens a group instead
                // of flushing one.
                int last_id = Int32.MaxValue;
                foreach (MyView v in results)
                {
                    int app_id = v._application_id.Value;
                    // A change of id flushes the previous application's cell, then the same cell
                    // is recycled for the new one. For ids 5, 5, 7 the cell is written once for 5
                    // inside the loop and once for 7 after it.
                    if (last_id != app_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, last_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        }
                        else
                            cell = new Cell(cellFields);
                        cell.Recycle();
                        cell.RAG = this.rag;
                        last_id = app_id;
                    }
                    microcell["component"] = v._component;
                    // Doubled backslashes collapse to single ones, so C:\\Windows\\a.dll becomes
                    // C:\Windows\a.dll; a null path stays null.
                    microcell["location"] = v._path != null ? v._path.Replace("\\\\", "\\") : null;
                    microcell["context"] = v._context;
                    cell.Add(microcell);
                }
                // Writes the final group, which the loop never flushes itself.
                caller.Report.SetCell(tran, last_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Orders rows by application id; a row without an id sorts before a row with one, and two
        /// rows without ids compare equal.
        /// </summary>
        private class MyViewComparer : System.Collections.Generic.Comparer<MyView>
        {
            public override int Compare(MyView l, MyView r)
            {
                 if (l._application_id.HasValue)
                    return l._application_id.Value.CompareTo(r._application_id.Value);
                else if (r._application_id.HasValue)
                    return -1;
                 return 0;
            }
        }

        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _component = null;
            public string _path;
            public string _context = null;

            public MyView()
            {
                return;
            }

            /// <summary>
            /// Reads application id, component and path; context is read only from four-column
            /// rows, so three-column registry rows keep a null context.
            /// </summary>
            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView vw = new MyView();
                int idx = 0;

                vw._application_id = (int?)((aValues[idx] == System.DBNull.Value) ? (int?)null : (int)aValues[idx]);
                vw._component = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                vw._path = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];

                if (aValues.Length == 4)
                {
                    vw._context = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                }
                
                return vw;
            }

            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }

            public static MyView[] RetrieveRegEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                StringBuilder bldr = new StringBuilder(100);
                // Returns application id, component and expanded target path, which map to three
                // view fields.
                bldr.Append("SELECT r.[application_id], r.[component_], r.[expanded_target_path] FROM [dbo].[msi_registry] AS r");
                // The case-insensitive collation makes the suffix match ignore case, so a key
                // ending in inprocserver also qualifies.
                bldr.Append(" WHERE ((r.[key] LIKE '%InprocServer' COLLATE Latin1_General_CI_AS) OR (r.[key] LIKE '%LocalServer' COLLATE Latin1_General_CI_AS))");
                bldr.AppendFormat(" AND application_id IN ({0}) ORDER BY [application_id]", caller.ApplicationIDs);

                tran.Cmd.CommandText = bldr.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            /// <summary>
            /// Loads class rows from an embedded SQL resource with {APP_IDS} replaced by the
            /// caller's application id list.
            /// </summary>
            public static MyView[] RetrieveClassEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.x16bit.x16_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

        }
    }
}
