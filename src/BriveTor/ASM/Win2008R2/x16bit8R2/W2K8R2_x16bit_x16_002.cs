/*
 * Reports, per application, the file name and target location of each row returned by an embedded
 * SQL query. The query text has its {APP_IDS} placeholder replaced with the caller's application
 * ids. Rows are grouped by application id in the order they arrive. One Cell is reused and written
 * with SetCell whenever the id changes, and once after the last row.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;
using System;


namespace BriveTor.ASM.Win2008R2.x16bit8R2
{
    class W2K8R2_x16bit_x16_002: RulePropertiesImplementation
    {
        public W2K8R2_x16bit_x16_002(RuleGroup rule_group) : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the method; an empty array writes nothing either.
            MyView[] entries = MyView.Retrieve16BitEntries(tran, caller);
            if (entries == null)
                return;

            if (entries.Length > 0)
            {

                CellFields cellFields = new CellFields();
                Cell cell = null;
                CellFields _16bit_registry_Fields = new CellFields();
                _16bit_registry_Fields.Add("filename");
                _16bit_registry_Fields.Add("location");
                Microcell microcell = new Microcell(_16bit_registry_Fields);
                // Int32.MaxValue stands for "no group yet", so the first row opens a group.
                int last_id = Int32.MaxValue;
                foreach (MyView v in entries)
                {
                    int app_id = v._application_id.Value;
                    // Grouping relies on rows of one application arriving together, since the rows
                    // are not sorted here; a split group would be written twice.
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
                    microcell["filename"] = v._filename;
                    microcell["location"] = v._targetpath;
                    cell.Add(microcell);
                }
                // Writes the last group, which the loop never flushes.
                caller.Report.SetCell(tran, last_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _targetpath = null;
            public string _filename = null;
            
            public MyView()
            {
                return;
            }
            /// <summary>
            /// Column order is application id, target path, then file name, so path comes before
            /// name.
            /// </summary>
            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView vw = new MyView();
                int idx = 0;

                vw._application_id = (int?)((aValues[idx] == System.DBNull.Value) ? (int?)null : (int)aValues[idx]);
                vw._targetpath = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                vw._filename = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];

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

            /// <summary>
            /// The query text comes from an embedded resource, with the application ids inserted as
            /// plain text.
            /// </summary>
            public static MyView[] Retrieve16BitEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.x16bit.x16_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
