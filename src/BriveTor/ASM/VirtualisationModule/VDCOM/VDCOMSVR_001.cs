/*
 * Builds one report cell per application listing component, type and detail for rows returned by
 * dcomsvr_view.RetrieveFiles. Adjacent rows with the same application id are grouped into one
 * reused Cell, and each finished cell is written to the caller's report through SetCell. The class
 * attribute's IsApplicableForVersion accepts a version only if it contains every flag of the value
 * given here.
 */
namespace BriveTor.ASM.VirtualisationModule.VDCOM
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.Common.RuleModules.dcomsvr;
    using BriveTor.ASM.DataLayer.BaseLayer;

    [AppVVersion((AppVVersion)23)]
    public class VDCOMSVR_001 : RulePropertiesImplementation
    {
        public VDCOMSVR_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            dcomsvr_view[] views = dcomsvr_view.RetrieveFiles(tran, caller);

            if ( views == null )
            {
                return;
            }

            if (views.Length <= 0)
            {
                return;
            }

            CellFields CommonFields = new CellFields();
            Cell cell = null;
            CellFields MicroFields = new CellFields();

            MicroFields.Add("component");
            MicroFields.Add("type");
            MicroFields.Add("detail");
            Microcell microcell = new Microcell(MicroFields);

            // int.MaxValue is the start sentinel, so the first row opens a cell. Each id is
            // compared only with the previous row's, so one application's rows must be adjacent to
            // share a cell.
            int old_id = int.MaxValue;
            foreach (dcomsvr_view v in views) 
            {
                int new_id = v._application_id.Value;
                if (old_id != new_id)
                {
                    // Writes the prior application's cell before it is recycled for the new id;
                    // the first change creates the cell instead.
                    if ( cell != null )
                    {
                        caller.Report.SetCell(
                            tran,
                            old_id,
                            Parent.Identifier,
                            this.Identifier,
                            cell,
                            caller);
                    }
                    else
                    {
                        cell = new Cell(CommonFields);
                    }

                    cell.Recycle();
                    cell.RAG = rag;
                    old_id = new_id;
                }

                microcell["component"] = v._component;
                microcell["type"] = v._type;
                microcell["detail"] = v._detail;

                cell.Add(microcell);
            }
            // Yet to write out last cell
            if ((cell != null) && (cell.MicrocellCount > 0))
            {
                // Writes the final application's cell, which no later id change triggers.
                caller.Report.SetCell(
                    tran,
                    old_id,
                    Parent.Identifier,
                    this.Identifier,
                    cell,
                    caller);
            }
        }
    }
}
