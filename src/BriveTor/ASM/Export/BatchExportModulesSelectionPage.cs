/*
 * Wizard page that lists the report modules available for a batch export and records the user's
 * choice in the shared BatchExportGlobalData. Activate rebuilds the module list from GetModules
 * each time, then reapplies any earlier selection. OnNext and OnPrevious both copy the current
 * selection back to Data.Modules, so it is kept when moving in either direction. SelectAll,
 * DeselectAll and InvertSelection implement ISelection by passing straight to the module control.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Reporting;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Export
{
    public partial class BatchExportModulesSelectionPage : WizardPageBase, ISelection
    {
        new public BatchExportGlobalData Data
        {
            get { return (BatchExportGlobalData)base.Data; }
            set { base.Data = value; }
        }

        public BatchExportModulesSelectionPage()
            :
            base(Resources.SelectReports, Resources.PleaseSelectReports, Resources.LearnAboutReportExport, HelpMapping.dbAnalysisWizardBatchExportPage2)
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            // The list is rebuilt on every activation because GetModules filters it by
            // Data.Applications.
            moduleGroupControl.CreateContextUnsorted(GetModules(), true);

            if (Data.Modules != null && System.Linq.Enumerable.Any(Data.Modules))
            {
                // Clears the control's own selection before restoring the stored modules by
                // identifier; when no modules are stored, that selection is left as it is.
                moduleGroupControl.DeselectAll();
                foreach (RuleModule module in Data.Modules)
                {
                    moduleGroupControl.SelectModule(module.Identifier);
                }
            }

            base.Activate();
        }

        public override bool OnNext()
        {
            Data.Modules = moduleGroupControl.GetSelectedModules().ToList();
            return base.OnNext();
        }

        public override bool OnPrevious()
        {
            Data.Modules = moduleGroupControl.GetSelectedModules().ToList();
            return base.OnPrevious();
        }

        private IEnumerable<RuleModule> GetModules()
        {
            // These two flags decide which modules that are not open-query fit the chosen
            // applications; with no applications both are false.
            bool hasWebApps = Data.Applications.Any(app => app.SourceCategory == SourceCategoryEnum.WebApplication);
            bool hasNotWebApps = Data.Applications.Any(app => app.SourceCategory != SourceCategoryEnum.WebApplication);

            List<RuleModule> licensedModules = ModuleFacade.GetLicensedActiveModules(true);
            List<RuleModule> modules = new List<RuleModule>();

            foreach (RuleModule module in licensedModules)
            {
                // OpenQuery modules are offered whatever the application kind. Any other module
                // needs a matching application: if every application is a web application,
                // hasNotWebApps is false, so only web-report modules are kept besides the
                // OpenQuery ones.
                if (module.OpenQuery)
                {
                    modules.Add(module);
                }
                else
                {
                    if (ReportHelper.IsReportWeb(module.Identifier))
                    {
                        if (hasWebApps)
                        {
                            modules.Add(module);
                        }
                    }
                    else
                    {
                        if (hasNotWebApps)
                        {
                            modules.Add(module);
                        }
                    }
                }
            }

            return modules;
        }

        public void SelectAll()
        {
            moduleGroupControl.SelectAll();
        }

        public void DeselectAll()
        {
            moduleGroupControl.DeselectAll();
        }

        public void InvertSelection()
        {
            moduleGroupControl.InvertSelection();
        }
    }
}
