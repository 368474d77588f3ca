/*
 * Reports applications whose AppInit property values name unsigned files, for the Windows Server
 * 2008 R2 image family. MyView reads each application's property value for the current image's OS
 * id. Each non-empty value is split on spaces into a quoted list and passed to NotSignedView, and
 * every unsigned file found becomes one row in that application's cell. The shared cell is written
 * after each value and recycled when the application id changes.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    internal class W2K8R2_APPINIT_001 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_APPINIT_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveEntries(tran, caller);
            if (views == null)
                return;

            if (views != null && views.Length > 0)
            {
                // Cell, cache
                CellFields cell_fields = new CellFields();
                Cell cell_cache = null;

                // Populate microcells
                CellFields myfields = new CellFields();
                myfields.Add("filename");
                myfields.Add("target_path");
                myfields.Add("version");
                myfields.Add("version_number", ValueTypeEnum.Int64);
                Microcell mc = new Microcell(myfields);
                // current holds the application whose rows the cell is gathering; it starts at
                // Int32.MaxValue, so the first matching view always counts as a change.
                int current=Int32.MaxValue;
                foreach (MyView view in views)
                {
                    int app_id = view._application_id.Value;

                    if (view._value != "")  // Verify whether the files listed in the property are not signed
                    {
                        // Quotes are doubled before spaces become separators: a b'c.dll gives
                        // 'a','b''c.dll', and two adjacent spaces yield an empty '' entry.
                        String val = "'" + view._value.Replace("'", "''").Replace(" ", "','") + "'";
                        NotSignedView[] nsviews = NotSignedView.RetrieveEntries(tran, caller, val);
                        if (nsviews.Length > 0)
                        {
                            // Add cell to report
                            if (current != app_id)
                            {
                                // On a change of application, the cell is written for the previous
                                // id and then recycled; on the first change the cell is created
                                // instead.
                                if (cell_cache != null)
                                    caller.Report.SetCell(tran, current, Parent.Identifier, Identifier, cell_cache, caller);
                                else
                                    cell_cache = new Cell(cell_fields);
                                // Recycle and the rag assignment happen only when the application
                                // changes, so several AppInit values of one application add rows
                                // to the same cell.
                                cell_cache.Recycle();
                                cell_cache.RAG = rag;
                                current = app_id;
                            }
                            foreach (NotSignedView nsview in nsviews) // Add microcells to the cell
                            {
                                mc["filename"] = nsview._long_filename;
                                mc["target_path"] = nsview._target_path;
                                mc["version"] = nsview._version;
                                mc["version_number"] = nsview._version_number;
                                cell_cache.Add(mc);
                            }
                            // Written after every value that has unsigned files, so the report
                            // cell holds all rows gathered so far for current.
                            caller.Report.SetCell(tran, current, Parent.Identifier, Identifier, cell_cache, caller);
                        }
                    }
                }
            }
        }

        public string OSFamily
        {
            // Fixed family text returned through IImageRule.
            get { return "Windows Server 2008 R2"; }
        }

        /// <summary>
        /// Row type for the AppInit query: the application id at position 0 and the raw property
        /// value at position 1, with DBNull read as null.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public String _value;

            public MyView()
                : base()
            { }

            #region ISchemaBinding Members
            protected static MyView ObjectFactory(Object[] aValues)
            {
                                MyView view_instance = new MyView();

                view_instance._application_id = (aValues[0] == DBNull.Value) ? (int?)null : (int?)((int)aValues[0]);
                view_instance._value = (aValues[1] == DBNull.Value) ? (String)null : (String)aValues[1];

                return view_instance;
            }

            protected static void BindParams(Transaction aTran)
            {}

            protected override void Marshal(Transaction aTran)
            { }
            protected override void Unmarshal(Transaction aTran)
            { }
            #endregion

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                // Reset command object
                tran.CreateCommand();

                // Retrieve AppInit entries for the current image
                String sub_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.APPINIT_001.sql");
                sub_sql = sub_sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                // {OS_ID} is the current image's OS id, so the property values returned depend on
                // which image the caller is processing.
                sub_sql = sub_sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = sub_sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

        
    }
}
