/*
 * Reports, for the current image, the files returned by an obs_missing64_view lookup, one report
 * cell per application. The view is built with "Server2003OS" and the current image's OS id. Its
 * Retrieve call supplies rows carrying file name, target path, version, numeric version, an
 * imported file and function name, and a description. ProcessApplications groups adjacent rows
 * with the same application id into one Cell and sends each group through caller.Report.SetCell.
 * OSFamily names the operating system family the rule belongs to.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.dep;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2003Module.OBS3
{
    internal class OBS3_MISSING64_001 : RulePropertiesImplementation, IImageRule
    {
        //general info
        // OBS3_MISSING64_001 checks for files that won't install on 64 bit OSs

        #region RulePropertiesImplementation Members

        public OBS3_MISSING64_001(RuleGroup rule_group)
            : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            obs_missing64_view missing64 = new obs_missing64_view("Server2003OS", caller.CurrentImage.OSid);
            obs_missing64_view[] missing64_views = missing64.Retrieve(tran, caller);

            // A null result means nothing is reported.
            if (missing64_views == null)
                return;

            if (missing64_views != null && missing64_views.Length > 0)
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


                // Starts above any expected id so the first row opens a new cell.
                int application_id = Int32.MaxValue;
                int this_app_id;

                foreach (obs_missing64_view v in missing64_views)
                {
                    // A null application id makes this cast throw InvalidOperationException.
                    this_app_id = (int)v._application_id;
                    if (application_id != this_app_id)
                    {
                        // On each id change the finished cell is reported, then the same Cell is
                        // recycled for the next application.
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cff);
                        cell.Recycle();
                        cell.RAG = rag;
                        application_id = this_app_id;
                    }
                    // Report field names differ from the view's: _filename fills file_name,
                    // _imported_function fills imported_function_name, and _desc fills
                    // description.
                    m["file_name"] = v._filename;
                    m["target_path"] = v._target_path;
                    m["version"] = v._version;
                    m["version_number"] = v._version_number;
                    m["imported_filename"] = v._imported_filename;
                    m["imported_function_name"] = v._imported_function;
                    m["description"] = v._desc;

                    cell.Add(m);
                }


                // Reports the last application's cell.
                caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        #endregion


        #region IImageRule Members


        public string OSFamily
        {
            get { return "Windows Server 2003";}
        }

        #endregion
    }
}
