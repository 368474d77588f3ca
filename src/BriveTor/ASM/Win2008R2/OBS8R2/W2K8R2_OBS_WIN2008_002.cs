/*
 * Reports dep_delta_file_portfolio_view rows for two images under the Server2008R2OS key, grouped
 * by consecutive application id. Every row fills six columns of one reused Microcell and is added
 * to an outer Cell. That Cell is written with Report.SetCell at each change of id and again after
 * the loop, and it is recycled between applications. PreOSFamily is Windows Server 2008 and
 * OSFamily is Windows Server 2008 R2.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win2008R2.OBS8R2
{
    class W2K8R2_OBS_WIN2008_002 : RulePropertiesImplementation, IImageDeltaRule
    {
        #region IRule Members

        public W2K8R2_OBS_WIN2008_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // At least two images must be present in caller.Images; the ids at index 0 and 1 are
            // passed in that order.
            dep_delta_file_portfolio_view dfpv = new dep_delta_file_portfolio_view("Server2008R2OS", caller.Images[0].Imageid, caller.Images[1].Imageid);
            dep_delta_file_portfolio_view[] dfpvs = dfpv.Retrieve(tran, caller);

            if (dfpvs == null)
                return;

            if (dfpvs != null && dfpvs.Length > 0)
            {
                CellFields rcf = new CellFields();
                Cell rc = null;

                CellFields cf = new CellFields();
                cf.Add("file_name");
                cf.Add("target_path");
                cf.Add("required_filename");
                cf.Add("version_number", ValueTypeEnum.Int64);
                cf.Add("substitute_application");
                cf.Add("app_count");
                Microcell mc = new Microcell(cf);

                // The sentinel opens a group on the first record. For ids 4, 5, 5, the cell for 4
                // is written when 5 arrives, and the cell for 5 is written after the loop.
                int lastAppId = Int32.MaxValue;
                int appId;
                foreach (dep_delta_file_portfolio_view record in dfpvs)
                {
                    appId = (int)record._application_id;

                    if (lastAppId != appId)
                    {
                        if (rc != null)
                        {
                            // This write must precede Recycle, since the same Cell object is
                            // reused for the next group.
                            caller.Report.SetCell(tran, lastAppId, Parent.Identifier, Identifier, rc, caller);
                        }
                        else
                        {
                            rc = new Cell(rcf);
                        }

                        rc.Recycle();
                        rc.RAG = rag;

                        lastAppId = appId;
                    }

                    mc["file_name"] = record._filename;
                    mc["target_path"] = record._target_path;
                    mc["version_number"] = record._version_number;
                    // required_filename is filled from _substitute_file_name, and app_count
                    // further down takes _count. Each key must match a name declared in cf.
                    mc["required_filename"] = record._substitute_file_name;
                    mc["substitute_application"] = record._substitute_application;
                    mc["app_count"] = record._count;

                    rc.Add(mc);

                }

                // Flushes the last application's cell.
                caller.Report.SetCell(tran, lastAppId, Parent.Identifier, Identifier, rc, caller);
            }
        }

        #endregion

        #region IImageRule Members

        public string PreOSFamily
        {
            get
            {
                return "Windows Server 2008";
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
