/*
 * Builds report cells from the records of import_2008r2_view.RetrieveCplFiles, grouping
 * consecutive records by application id. A single cell and a single ten-column row are reused
 * throughout, and each record overwrites the row before appending it. The cell goes to
 * caller.Report.SetCell when the next record has another id, and again after the loop ends.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.Shared;
using BriveTor.ASM.BusinessLogic;

namespace BriveTor.ASM.VirtualisationModule.VDSC
{
	[AppVVersion(AppVVersion.AppV23)]
    public sealed class VIMPORT_2008R2 : RulePropertiesImplementation
	{
		public VIMPORT_2008R2(RuleGroup rule_group)
            : base(rule_group)
		{
		}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            import_2008r2_view[] cplFiles = import_2008r2_view.RetrieveCplFiles(tran, caller);

            // Null and empty results both return without reporting anything.
            if (cplFiles == null)
                return;

            if (cplFiles.Length > 0)
            {
                // CELL
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // ROW
                CellFields row_fields = new CellFields();
                row_fields.Add("file_name");
                row_fields.Add("file_path");
                row_fields.Add("file_version");
                row_fields.Add("uses_import");
                row_fields.Add("target_path");
                row_fields.Add("target_version");
                row_fields.Add("middleware_group");
                row_fields.Add("middleware_product");
                row_fields.Add("middleware_manufacturer");
                row_fields.Add("middleware_version");
                // The one Microcell is refilled for every record. All ten fields are assigned on
                // each pass, so nothing carries over from the previous record.
                Microcell row = new Microcell(row_fields);


                // Starting at int.MaxValue makes the first record count as a change of
                // application, which creates the cell.
                int cur_app_id = int.MaxValue;
                foreach (import_2008r2_view cplFile in cplFiles)
                {
                    int app_id = cplFile._applicationId.Value;

                    if (cur_app_id != app_id)
                    {
                        // On the first change the cell is still null, so it is created instead of
                        // submitted. Every later change submits the previous application's rows
                        // under cur_app_id, before cur_app_id is updated.
                        if (cell != null)
                            caller.Report.SetCell(tran, cur_app_id, (((Identity)Parent).Identifier), Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();
                        // rag is not declared in this class; it is set on the cell again after
                        // each Recycle.
                        cell.RAG = rag;
                        cur_app_id = app_id;
                    }

                    row["file_name"] = cplFile._applicationfilename;
                    row["file_path"] = cplFile._filepath;
                    row["file_version"] = cplFile._fileversion;
                    row["uses_import"] = cplFile._usingfilename;
                    row["target_path"] = cplFile._targetpath;
                    row["target_version"] = cplFile._targetversion;
                    row["middleware_group"] = cplFile._groupname;
                    row["middleware_product"] = cplFile._productname;
                    row["middleware_manufacturer"] = cplFile._manufacturer;
                    row["middleware_version"] = cplFile._productversion;

                    cell.Add(row);
                }
                // Submits the final group, which no later id change would submit.
                caller.Report.SetCell(tran, cur_app_id, (((Identity)Parent).Identifier), Identifier, cell, caller);
            }
        }
	}
}
