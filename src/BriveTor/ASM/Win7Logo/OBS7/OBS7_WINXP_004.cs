/*
 * Reports, per application, the imported functions listed by a two-image delta view built for
 * "Win7OS", with each row paired with its substitute file and application details.
 * ProcessApplications fetches the rows and walks them in order. Consecutive rows with the same
 * application id are gathered into one Cell object that is reused, and each filled Cell is handed
 * to caller.Report.SetCell under this rule's Identifier and its Parent's. PreOSFamily and OSFamily
 * return the fixed "Windows XP" and "Windows 7" names that this image-delta rule exposes.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win7Logo.OBS7
{
    //----------------------------------------------------------------------
    //ID:  C = 0070272
    //Reference Number: OSA_WIN7_004
    //AppliesToOS: XP
    //OSFamily: Windows 7
    //Applies to OSFamily: WIN7PLUS
    //Title: APIs deprecated in Windows 7
    //Description
    //  - Identifies usage of APIs which have been deprecated in Windows 7.
    //  - Deprecated APIs may be fully removed in a future version of Windows.
    //Resolution: 
    //  - Review code for usage of deprecated APIs.
    //  - Update code to utilize non-deprecated APIs.
    //----------------------------------------------------------------------
    class OBS7_WINXP_004 : RulePropertiesImplementation, IImageDeltaRule
    {
        /// <summary>
        /// Passes the rule group to the base class, where the Parent, Identifier and rag used in
        /// ProcessApplications are defined.
        /// </summary>
        public OBS7_WINXP_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Reads caller.Images[0] and caller.Images[1], so the caller must hold at least two
            // images, and their ids reach the view in that order.
            dep_delta_api_portfolio_view delta_view = new dep_delta_api_portfolio_view("Win7OS",
                caller.Images[0].Imageid, caller.Images[1].Imageid);
            // A null result ends the method with nothing reported, and an empty array skips the
            // block below as well.
            dep_delta_api_portfolio_view[] views = delta_view.Retrieve(tran, caller);
            if (views == null)
                return;

            if (views != null && views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                //set cell description
                CellFields cell_desc = new CellFields();

                //microcell fields
                cell_desc.Add("file_name");
                cell_desc.Add("target_path");
                // Only the two version fields get VersionType; the loop fills the microcell by
                // these same names, so a renamed field must change in both places.
                cell_desc.Add("version_number", ValueTypeEnum.VersionType);
                cell_desc.Add("imported_function");
                cell_desc.Add("substitute_file_name");
                cell_desc.Add("substitute_target_path");
                cell_desc.Add("substitute_version_number", ValueTypeEnum.VersionType);
                cell_desc.Add("substitute_application");
                cell_desc.Add("substitute_manufacturer");
                cell_desc.Add("substitute_version");
                //create a microcell template
                Microcell microcell = new Microcell(cell_desc);

                // This sentinel makes the first row open a cell, unless that row's id is itself
                // int.MaxValue.
                int last_application_id = int.MaxValue;
                // Rows of one application must be adjacent: for ids 5,5,9 the first 5 creates the
                // cell, the second 5 only adds to it, 9 reports the cell for 5 and recycles it,
                // and the SetCell after the loop reports 9.
                foreach (dep_delta_api_portfolio_view view in views)
                {
                    // If a row's application id is null, .Value throws InvalidOperationException.
                    int app_id = view._application_id.Value;
                    if (last_application_id != app_id)
                    {
                        // A null cell means this is the first row, so there is nothing to report
                        // yet and the Cell is created; on every later change the previous
                        // application's cell is reported before the same object is recycled.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        //set the contents of the microcell
                        cell.Recycle();
                        cell.RAG = base.rag;
                        last_application_id = app_id;
                    }

                    microcell["file_name"] = view._filename;
                    microcell["target_path"] = view._target_path;
                    microcell["version_number"] = view._version_number;
                    microcell["substitute_file_name"] = view._substitute_file_name;
                    microcell["imported_function"] = view._imported_function;
                    microcell["substitute_application"] = view._substitute_application;
                    microcell["substitute_manufacturer"] = view._substitute_manufacturer;
                    microcell["substitute_version"] = view._substitute_version;
                    microcell["substitute_target_path"] = view._substitute_target_path;
                    microcell["substitute_version_number"] = view._substitute_version_number;

                    // The one microcell is refilled and passed to cell.Add on every row; fields
                    // are set by name, so their order here need not match the description.
                    cell.Add(microcell);

                }
                //apply the contents of the cell to the last application
                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        /// <summary>
        /// Constant values; this pair names the source and target families for the image-delta rule
        /// interface.
        /// </summary>
        public string PreOSFamily
        {
            get  { return "Windows XP"; }
        }
        public string OSFamily
        {
            get  { return "Windows 7"; }
        }
    }
}
