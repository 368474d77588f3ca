/*
 * Reports, per application, the file portfolio rows that the delta view returns for the first two
 * of the caller's images. Windows Server 2003 is the source family and Windows Server 2008 R2 the
 * target. Each row becomes one microcell appended to a cell. That cell is handed to SetCell
 * whenever the application id changes and after the last row, so the retrieved rows must keep each
 * application's rows together.
 */
using BriveTor.ASM.Win2008R2.OBS8R2;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2008R2.OBS8R2
{
    class W2K8R2_OBS_WIN2003_002 : RulePropertiesImplementation, IImageDeltaRule
    {
        public W2K8R2_OBS_WIN2003_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        

        #region IImageDeltaRule Members

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            dep_delta_file_portfolio_view obj = new dep_delta_file_portfolio_view("Server2008R2OS", caller.Images[0].Imageid, caller.Images[1].Imageid);
            dep_delta_file_portfolio_view[] views = obj.Retrieve(tran, caller);

            // Null and empty results both end without any SetCell call.
            if (views == null)
            {
                return;
            }

            if (views != null && views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // fill in extra columns
                CellFields fields = new CellFields();
                fields.Add("file_name");
                fields.Add("target_path");
                fields.Add("required_filename");
                fields.Add("version_number", ValueTypeEnum.Int64);
                fields.Add("substitute_application");
                // app_count is added with no value type, unlike version_number, which is Int64.
                fields.Add("app_count");
                Microcell microcell = new Microcell(fields);

                int last_app_id = int.MaxValue;

                foreach (dep_delta_file_portfolio_view view in views)
                {
                    int this_app_id = (int)view._application_id;
                    // Example: rows for apps 3, 3, 4 give one SetCell for 3, holding two
                    // microcells, when the 4 row arrives, and one SetCell for 4 after the loop.
                    if (last_app_id != this_app_id)
                    {
                        // write last app
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, last_app_id, ((Identity)base.Parent).Identifier, base.Identifier, cell, caller);
                        }
                        else
                        {
                            // Built once, on the first row, from an empty field set; later
                            // applications reuse it after Recycle.
                            cell = new Cell(cell_fields);
                        }
                        cell.Recycle();
                        cell.RAG = base.rag;
                        last_app_id = this_app_id;
                    }
                    microcell["file_name"] = view._filename;
                    microcell["target_path"] = view._target_path;
                    microcell["version_number"] = view._version_number;
                    // The required_filename column is filled from the view's substitute file name,
                    // and app_count below from its count.
                    microcell["required_filename"] = view._substitute_file_name;                    
                    microcell["substitute_application"] = view._substitute_application;
                    microcell["app_count"] = view._count;
                    cell.Add(microcell);

                }
                // Needed because the loop writes a cell only when the next application starts.
                caller.Report.SetCell(tran, last_app_id, ((Identity)base.Parent).Identifier, base.Identifier, cell, caller);


            }
        }

        public string PreOSFamily
        {
            get { return "Windows Server 2003"; }
        }

        public string OSFamily
        {
            get { return "Windows Server 2008 R2"; }
        }

        #endregion
    }
}
