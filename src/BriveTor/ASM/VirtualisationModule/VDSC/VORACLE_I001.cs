/*
 * Turns the records of oracle_i001_view.RetrieveCplFiles into per-application report cells with
 * four columns: file name, path, version and the import used. Adjacent records with the same
 * application id share a cell. The cell is passed to caller.Report.SetCell when the id changes and
 * after the loop, and it is recycled for the next group.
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
    public sealed class VORACLE_I001 : RulePropertiesImplementation
	{
		public VORACLE_I001(RuleGroup rule_group)
            : base(rule_group)
		{

		}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            oracle_i001_view[] cplFiles = oracle_i001_view.RetrieveCplFiles(tran, caller);

            // Returns on null; an empty array is handled by the length check below.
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
                // One row object is refilled per record, and all four fields are overwritten each
                // time.
                Microcell row = new Microcell(row_fields);


                int cur_app_id = int.MaxValue;
                foreach (oracle_i001_view cplFile in cplFiles)
                {
                    int app_id = cplFile._application_id.Value;

                    if (cur_app_id != app_id)
                    {
                        // The first id change creates the cell. Later changes submit the previous
                        // application's rows under cur_app_id, which still holds the old id at
                        // this point.
                        if (cell != null)
                            caller.Report.SetCell(tran, cur_app_id, (((Identity)Parent).Identifier), Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        // Called before the new application's first row is added.
                        cell.Recycle();
                        cell.RAG = rag;
                        cur_app_id = app_id;
                    }

                    row["file_name"] = cplFile._file_name;
                    row["file_path"] = cplFile._file_path;
                    row["file_version"] = cplFile._file_version;
                    row["uses_import"] = cplFile._uses_import;

                    cell.Add(row);
                }
                // Records are grouped only when adjacent, so ids 4, 6, 4 reach SetCell three
                // times.
                caller.Report.SetCell(tran, cur_app_id, (((Identity)Parent).Identifier), Identifier, cell, caller);
            }
        }
	}
}
