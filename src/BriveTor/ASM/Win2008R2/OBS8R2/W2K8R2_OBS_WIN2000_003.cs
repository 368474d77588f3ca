/*
 * Reads dep_delta_api_view rows for the image pair under the Server2008R2OS key and turns them
 * into one report cell per run of equal application ids. Each row supplies seven columns, covering
 * the file, version, imported file and function, and description, through a single reused
 * Microcell. A shared outer Cell is written by Report.SetCell at each id change and once after the
 * loop. PreOSFamily returns Windows 2000 Advanced Server and OSFamily returns Windows Server 2008
 * R2.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win2008R2.OBS8R2
{
    class W2K8R2_OBS_WIN2000_003 : RulePropertiesImplementation, IImageDeltaRule
    {
        #region IRule Members

        public W2K8R2_OBS_WIN2000_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Both caller.Images[0] and caller.Images[1] are read, so fewer than two images cannot
            // be handled here.
            dep_delta_api_view dav = new dep_delta_api_view("Server2008R2OS", caller.Images[0].Imageid, caller.Images[1].Imageid);
            dep_delta_api_view[] davs = dav.Retrieve(tran, caller);

            // A null or empty result means no cell is written for this rule.
            if (davs == null)
                return;

            if (davs != null && davs.Length > 0)
            {
                CellFields rcf = new CellFields();
                Cell rc = null;

                CellFields cf = new CellFields();
                cf.Add("file_name");
                cf.Add("target_path");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.Int64);
                cf.Add("imported_filename");
                cf.Add("imported_function_name");
                cf.Add("description");
                Microcell mc = new Microcell(cf);

                int lastAppId = Int32.MaxValue;
                // The -1 start value is never read, because each iteration assigns appId before
                // comparing it.
                int appId = -1;
                foreach (dep_delta_api_view record in davs)
                {
                    appId = (int)record._application_id;

                    // Because the comparison is only with the previous id, ids 1, 2, 1 produce
                    // three separate SetCell calls, two of them for application 1.
                    if (lastAppId != appId)
                    {
                        if (rc != null)
                        {
                            caller.Report.SetCell(tran, lastAppId, Parent.Identifier, Identifier, rc, caller);
                        }
                        else
                        {
                            rc = new Cell(rcf);
                        }

                        // Recycle always follows any pending write, since the same Cell object
                        // carries the next application's rows.
                        rc.Recycle();
                        rc.RAG = rag;

                        lastAppId = appId;
                    }

                    mc["file_name"] = record._filename;
                    mc["target_path"] = record._target_path;
                    mc["version"] = record._version;
                    mc["version_number"] = record._version_number;
                    mc["imported_filename"] = record._imported_filename;
                    mc["imported_function_name"] = record._imported_function;
                    mc["description"] = record._desc;

                    rc.Add(mc);

                }

                // Writes the cell for the last application seen.
                caller.Report.SetCell(tran, lastAppId, Parent.Identifier, Identifier, rc, caller);
            }
        }

        #endregion

        #region IImageRule Members

        public string PreOSFamily
        {
            get
            {
                return "Windows 2000 Advanced Server";
            }
        }

        public string OSFamily
        {
            get
            {
                return "Windows Server 2008 R2";
            }
        }

        #endregion
    }
}
