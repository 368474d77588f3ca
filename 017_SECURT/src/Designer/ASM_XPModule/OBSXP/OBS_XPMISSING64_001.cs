using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.OBS
{
    internal class OBS_XPMISSING64_001 : RulePropertiesImplementation, IImageRule
    {
        //general info
        // OBS_XPMISSING64_001 checks for files that won't install on 64 bit OSs

        #region RulePropertiesImplementation Members

        public OBS_XPMISSING64_001(RuleGroup rule_group)
            : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            obs_missing64_view o6 = new obs_missing64_view("XPOS", caller.CurrentImage.OSid);
            obs_missing64_view[] o6_views = o6.Retrieve(tran, caller);

            if (o6_views == null)
                return;

            if (o6_views != null && o6_views.Length > 0)
            {
                CellFields cff = new CellFields();
                Cell cell = null;

                CellFields cf = new CellFields();
                //filename, version, version_number
                cf.Add("file_name");
                cf.Add("target_path");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.Int64);
                cf.Add("imported_filename");
                cf.Add("imported_function_name");
                cf.Add("description");

                Microcell m = new Microcell(cf);


                int application_id = Int32.MaxValue;
                int this_app_id;

                foreach (obs_missing64_view v in o6_views)
                {
                    this_app_id = (int)v._application_id;
                    if (application_id != this_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cff);
                        cell.Recycle();
                        cell.RAG = rag;
                        application_id = this_app_id;
                    }
                    m["file_name"] = v._filename;
                    m["target_path"] = v._target_path;
                    m["version"] = v._version;
                    m["version_number"] = v._version_number;
                    m["imported_filename"] = v._imported_filename;
                    m["imported_function_name"] = v._imported_function;
                    m["description"] = v._desc;

                    cell.Add(m);
                }


                caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        #endregion


        #region IImageRule Members


        public string OSFamily
        {
            get { return "Windows XP";}
        }

        #endregion
    }
}
