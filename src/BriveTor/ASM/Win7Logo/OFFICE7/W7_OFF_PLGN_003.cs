/*
 * Reports the registry keys and values that an embedded SQL script returns, grouped into one cell
 * per application. ProcessApplications gets the rows from MyView.RetrieveFiles and puts
 * consecutive rows with the same application id into one Cell object. That object goes to
 * caller.Report.SetCell on each id change and once more at the end. MyView is filled only through
 * ObjectFactory; its BindParams, Marshal and Unmarshal do nothing.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using System.Data;

namespace BriveTor.ASM.Win7Logo.OFFICE7
{
	//----------------------------------------------------------------------
	//Reference Number      : W7_OFF_PLGN_003
	//AppliesToOS           : Win7
	//Title                 : Presence of Expected Registry Key Containing Non-Portable Data
	//Description           : Since the entire registry in windows 7 is virtualised for 32bit applications on 64bit platform,
	//                        the application which stores the present key or values may not function properly because of this.
	//                        Hence it is recommended to test the application.
	//----------------------------------------------------------------------
    class W7_OFF_PLGN_003 : RulePropertiesImplementation
    {
        public W7_OFF_PLGN_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Nothing is reported if this returns null or an empty array.
            MyView[] View = MyView.RetrieveFiles(tran, caller);

            if (View == null)
                return;

            if (View.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                //set cell description
                CellFields cell_desc = new CellFields();

                //microcell fields
                cell_desc.Add("key");
                // The names key and value must match the names used when the microcell is filled
                // in the loop.
                cell_desc.Add("value");

                //create a template
                Microcell microcell = new Microcell(cell_desc);

                // Because of this start value, the first row takes the new-application branch,
                // unless its id equals int.MaxValue.
                int last_application_id = int.MaxValue;

                foreach (MyView Object in View)
                {
                    // .Value throws InvalidOperationException when the id column is null.
                    int app_id = Object._application_id.Value;
                    if (last_application_id != app_id)
                    {
                        // Example with ids 2,4,4: row one creates the cell for 2, row two reports
                        // 2 and recycles the cell for 4, row three adds to it, and the check after
                        // the loop reports 4.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        //set the contents of the microcell
                        cell.Recycle();
                        // Recycle runs before rag is set, so each application's cell gets the
                        // rule's rag.
                        cell.RAG = base.rag;
                        last_application_id = app_id;
                    }

                    // One microcell is refilled from each row and then handed to cell.Add.
                    microcell["key"] = Object._key;
                    microcell["value"] = Object._value;
                    cell.Add(microcell);
                }

                //apply the contents of the cell to the last application
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        /// <summary>
        /// Holds one row of the script's result: the application id, a key and a value.
        /// </summary>
        private class MyView : View<MyView>
        {
            public string _key;
            public string _value;

            public int? _application_id = null;

            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView View = new MyView();

               int i = 0;
                // Positional read: column 0 is the id and must unbox as a 32-bit integer, then
                // column 1 is the key and column 2 the value; DBNull gives null.
                View._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i]; i++; 
                View._key = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 
                View._value = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 

                return View;
            }

            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }
            /// <summary>
            /// Builds the command from the embedded script and runs it asynchronously through the
            /// caller's callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string query = Resource.GetStringResource("BriveTor.ASM.Win7.OFFICE.W7_OFF_PLGN_003.sql");
                // {APP_IDS} is replaced by caller.ApplicationIDs as plain text, with no parameter
                // binding.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
