/*
 * Builds one report cell per application from dcomsvr_view rows, adding each row's component, type
 * and detail as a microcell. The rows come from dcomsvr_view.RetrieveFiles. A cell is written
 * through caller.Report.SetCell whenever the application id changes and once after the loop. Rows
 * must therefore arrive grouped by application id for each application to get one cell.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dcomsvr; 
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.BusinessLogic;


namespace BriveTor.ASM.ObrotroAppStreamModule.CASDCOM
{
    public class CASDCOMSVR_001 : RulePropertiesImplementation
    {
        public CASDCOMSVR_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }
    
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            dcomsvr_view[] myArray = dcomsvr_view.RetrieveFiles(tran,caller);

            // A null result writes nothing. An empty array is skipped by the length test below.
            if (myArray == null)
            {
                return;
            }
            if (myArray.Length > 0)
            {
                CellFields fields = new CellFields();
                Cell cell = null;
                CellFields microcellfields = new CellFields();
                microcellfields.Add("component");
                microcellfields.Add("type");
                microcellfields.Add("detail");              
                // The same Microcell is refilled for each row. All three fields are set every
                // time.
                Microcell mc = new Microcell(microcellfields);
                // int.MaxValue stands for "no application yet", so the first row opens a cell.
                int current_app_id = int.MaxValue;
                foreach (dcomsvr_view dtop in myArray)
                {
                    int view_app_id = dtop._application_id.Value;

                    if (current_app_id != view_app_id)
                    {
                        if (cell != null)
                        {
                            // The previous application's cell is written before the object is
                            // recycled for the new id. On the first change the cell is created
                            // instead.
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
                    mc["component"] = dtop._component;
                    mc["type"] = dtop._type;
                    mc["detail"] = dtop._detail;

                    cell.Add(mc);
                }

                // Writes the final application's cell, which no later id change flushes.
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        } 
    }
}
