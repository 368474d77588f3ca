/*
 * Builds one report cell per application that lists product name, source, data source, version and
 * count. RetrieveFiles loads the query from an embedded resource, fills in the application ids and
 * runs it. ObjectFactory maps each row by position into a MyView. ProcessApplications walks the
 * rows and writes a cell through caller.Report.SetCell each time the application id changes and
 * once after the loop. Rows must arrive grouped by application id for each application to get one
 * cell.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASCMN
{
    internal class CASCMN_004 : RulePropertiesImplementation
    {
        public CASCMN_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {


            MyView[] myArray = MyView.RetrieveFiles(tran, caller);

            // A null result writes nothing. An empty array also writes nothing, because the length
            // test below fails.
            if (myArray == null)
            {
                return;
            }

            if (myArray.Length > 0)
            {
                // fields stays empty. Every column shown in the report lives in the five microcell
                // fields.
                CellFields fields = new CellFields();
                Cell cell = null;
                CellFields microcellfields = new CellFields();
                microcellfields.Add("product_name");
                microcellfields.Add("source");
                microcellfields.Add("data_source");
                microcellfields.Add("version");
                microcellfields.Add("count");

                // A single Microcell is refilled for each row. All five fields are assigned every
                // time, so no earlier row's values remain.
                Microcell mc = new Microcell(microcellfields);
                // int.MaxValue acts as "no application yet", so the first row opens the first
                // cell.
                int current_app_id = int.MaxValue;
                foreach (MyView thisView in myArray)
                {
                    /*
                     * New application, so flush any existing Cell and build a new one.
                     */

                    int view_app_id = thisView._application_id.Value;

                    if (current_app_id != view_app_id)
                    {
                        // A null cell means this is the first application, so the cell is created.
                        // Otherwise the previous application's cell is written before the object
                        // is recycled for the new id.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(fields);
                        }
                        cell.Recycle();
                        // rag comes from the base class and is applied to each cell.
                        cell.RAG = rag;
                        current_app_id = view_app_id;
                    }

                    mc["product_name"] = thisView._product_name;
                    mc["source"] = thisView._source;
                    mc["data_source"] = thisView._data_source;
					mc["version"] = thisView._version;
                    // Convert.ToString on a nullable int uses the object overload. A count of 12
                    // gives "12", and a null count gives an empty string rather than null.
                    mc["count"] = Convert.ToString(thisView._count);

                    cell.Add(mc);
                }

                // The final application's cell is written here, since the loop only writes a cell
                // when a different id follows it.
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public string _product_name;
            public string _source;
            public string _data_source;
            public string _version;
            public int? _application_id = null;
            public int? _count =null;

            public MyView() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;
                // Six columns are read by position: application id, product name, source, data
                // source, version, count. The query's select list must keep this order.
                view._application_id = (aValues[i] == DBNull.Value) ? default(int?) : (int?)aValues[i];
                view._product_name = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._source = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._data_source = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                // The count must box as an int. A value of any other numeric type would make this
                // cast throw.
                view._count = (aValues[++i] == DBNull.Value) ? default(int?) : (int?)aValues[i];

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

            public static MyView[] RetrieveFiles(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                String command = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASCMN.CASCMN_004.sql");
                // The placeholder "{APP_IDS}" is replaced textually with caller.ApplicationIDs. No
                // parameters are bound, which is why BindParams is empty.
                command = command.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = command;
                tran.Cmd.CommandType = CommandType.Text;

                // The query runs with the caller's callback and poll interval passed in, and each
                // row comes back as a MyView.
                return View<MyView>.AsynchExecuteAndConstructArray(tran,
                                                                    caller.SqlExecutingCallback,
                                                                    caller.SqlExecutingCallbackPollInterval,
                                                                    null);
            }
        }
    }
}
