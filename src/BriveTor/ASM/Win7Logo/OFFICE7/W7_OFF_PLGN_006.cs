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
	//Reference Number      : W7_OFF_PLGN_006
	//AppliesToOS           : Win7
	//Title                 : Office 2003 add-ins
	//Description           : 
    /*Office 2003 includes an API for utilizing add-ins, however the registration scheme 
    has changed.  Microsoft introduced a new method for registering add-ins starting with
    Office 2007.  One of the primary difference in the new method is that the add-in 
    dll is registered with Office instead of an instance of the Application object 
    inside the dll.  It's possible that some but not all of the Office 2003 add-ins will
    work with Office 2007 because some add-in implementations did call the new scheme to 
    register a dll with Office.  This rule will identify all Office 2003 add-ins.  See:
    http://support.microsoft.com/kb/907441/
    http://www.microsoft.com/downloads/details.aspx?FamilyID=a5aab331-89cb-4caf-8b18-3b2aed339be3&displaylang=en
    http://msdn2.microsoft.com/en-us/library/bb507547.aspx
    http://msdn2.microsoft.com/en-us/library/cc313156.aspx*/
    //----------------------------------------------------------------------
    class W7_OFF_PLGN_006 : RulePropertiesImplementation
    {
        public W7_OFF_PLGN_006(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Reports each add-in's filename and target path, one cell per application. If there are
        /// no rows, or the result is null, no cell is written.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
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
                cell_desc.Add("filename");
                cell_desc.Add("target_path");

                //create a template
                Microcell microcell = new Microcell(cell_desc);

                // int.MaxValue acts as "no application yet", so the first row always opens a new
                // cell.
                int last_application_id = int.MaxValue;

                foreach (MyView Object in View)
                {
                    // Rows must be grouped by application id and never carry a null id. A null id
                    // makes .Value throw. Ungrouped rows would write one application's cell more
                    // than once.
                    int app_id = Object._application_id.Value;
                    if (last_application_id != app_id)
                    {
                        // On each id change, the completed cell goes to the previous application.
                        // The same Cell object, created once, is then recycled.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        //set the contents of the microcell
                        cell.Recycle();
                        cell.RAG = base.rag;
                        last_application_id = app_id;
                    }

                    microcell["filename"] = Object._filename;
                    microcell["target_path"] = Object._target_path;

                    // Each row adds one microcell, so an application with three add-in rows gets
                    // three microcells in its cell.
                    cell.Add(microcell);
                }

                //apply the contents of the cell to the last application
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        /// <summary>
        /// One query row, filled by ObjectFactory in the SELECT's column order.
        /// </summary>
        private class MyView : View<MyView>
        {
            public string _filename;
            public string _target_path;

            public int? _application_id = null;

            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView View = new MyView();

               int i = 0;
                // Column order is application id, filename, target path. DBNull maps to null, and
                // the id column must be a 32-bit int for the unbox to succeed.
                View._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i]; i++; 
                View._filename = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 
                View._target_path = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 

                return View;
            }

            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string query = Resource.GetStringResource("BriveTor.ASM.Win7.OFFICE.W7_OFF_PLGN_006.sql");
                // The resource must contain {APP_IDS}, which is replaced textually with the
                // caller's id list.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
