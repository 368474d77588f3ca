/*
 * Turns the rows returned by import_xp_view.RetrieveCplFiles into report cells, one per run of
 * rows sharing an application id. Each row is added as a microcell describing a file, the import
 * it uses, its resolved target and the middleware product of that target. Cells go to
 * caller.Report.SetCell, keyed by application id and by this rule's parent and own identifiers.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Shared;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    public sealed class CASIMPORT_XP : RulePropertiesImplementation
    {
        #region Constructors
        public CASIMPORT_XP(RuleGroup rule_group) : base(rule_group)
        {
        }
        #endregion

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            import_xp_view[] files = import_xp_view.RetrieveCplFiles(tran, caller);

            // No rows, whether null or an empty array, means no cell is written for any
            // application.
            if (null == files)
                return;

            if (files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("file_name");
                microcell_fields.Add("file_path");
                microcell_fields.Add("file_version");
                microcell_fields.Add("uses_import");
                microcell_fields.Add("target_path");
                microcell_fields.Add("target_version");
                microcell_fields.Add("middleware_group");
                microcell_fields.Add("middleware_product");
                microcell_fields.Add("middleware_manufacturer");
                microcell_fields.Add("middleware_version");
                // A single Microcell, filled anew for every row, carries the ten named columns
                // into the cell.
                Microcell microcell = new Microcell(microcell_fields);

                // Sentinel for no open group; the first row's id differs from it and starts the
                // first cell.
                int last_id = int.MaxValue;

                foreach (import_xp_view file in files)
                {
                    int app_id = file._applicationId.Value;
                    // On a change of id the finished cell is sent before the cell is recycled for
                    // the new application. The Cell object itself is created once, when the first
                    // group opens.
                    if (last_id != app_id)
                    {
                        if (null != cell)
                            caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();
                        cell.RAG = rag;
                        last_id = app_id;
                    }
                    microcell["file_name"] = file._applicationfilename;
                    microcell["file_path"] = file._filepath;
                    microcell["file_version"] = file._fileversion;
                    microcell["uses_import"] = file._usingfilename;
                    microcell["target_path"] = file._targetpath;
                    microcell["target_version"] = file._targetversion;
                    microcell["middleware_group"] = file._groupname;
                    microcell["middleware_product"] = file._productname;
                    microcell["middleware_manufacturer"] = file._manufacturer;
                    microcell["middleware_version"] = file._productversion;
                    cell.Add(microcell);
                }
                // Sends the cell of the last application, which no later change of id would flush.
                caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
            }
        }
    }
}
