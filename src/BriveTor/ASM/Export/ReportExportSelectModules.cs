/*
 * Lists the licensed, active rule modules relevant to the applications chosen earlier in the
 * wizard and stores the user's pick in the shared passdata. UpdateModuleList must run after
 * _passdata.Applications is set, because GetModules filters by those applications' source
 * category. Selection commands are passed straight to the module group control.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Export
{
    public partial class ReportExportSelectModules : UserControl, IWizardPage, ISelection
    {
        private readonly ReportExtractorPassdata _passdata;

        public ReportExportSelectModules(ReportExtractorPassdata passdata)
        {
            InitializeComponent();
            _passdata = passdata;
        }

        public void UpdateModuleList()
        {
            // Rebuilds the control's contents from a freshly filtered list on each call, keeping
            // the modules in the order GetModules returns them.
            moduleGroupControl1.CreateContextUnsorted(GetModules(), true);
        }

        //This creates a list of modules based on the application type.
        //The report engine does not like it if you specify a mix of application types in each file, so we restrict the list to just those
        //required by the chosen file types.

        private IEnumerable<RuleModule> GetModules()
        {
            // Both flags come from the applications already chosen; with no applications both are
            // false and only open query modules survive. For example, choosing only web
            // applications sets hasWeb true and hasOtherOS false, so every module that IsReportWeb
            // rejects is dropped.
            bool hasWeb      = _passdata.Applications.Any(app => app.SourceCategory ==   SourceCategoryEnum.Web);
            bool hasOtherOS  = _passdata.Applications.Any(app => app.SourceCategory != SourceCategoryEnum.Web);

            var allModules = ModuleFacade.GetLicensedActiveModules(true);

            var filtered = new List<RuleModule>();
            foreach (var module in allModules)
            {
                // Open query modules are kept whatever the application types are and skip the web
                // check.
                if (module.OpenQuery)
                {
                    //include the open query template
                    filtered.Add(module);
                    continue;
                }

                var isWebSummary = ReportHelper.IsReportWeb(module.Identifier);
                if (isWebSummary)
                {
                    if (hasWeb)
                    {
                        filtered.Add(module);
                    }
                }
                else
                {
                    if (hasOtherOS)
                    {
                        filtered.Add(module);
                    }
                }
            }
            return filtered;
        }

        #region ICollectWizardPage Members

        public bool Next()
        {
            RuleModule[] moduleArray = moduleGroupControl1.GetSelectedModules();
            // Modules is cleared and refilled before the empty check, so a refused Next leaves it
            // empty rather than holding an older selection.
            _passdata.Modules.Clear();
            _passdata.Modules.AddRange(moduleArray);

            if (!(moduleArray.Any()))
            {
                MessageBox.Show(this,
                    Resources.You_must_select_some_modules_to_continue,
                    Resources.No_modules_selected,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
           
            return true;
        }

        public bool Previous()
        {
            return true;
        }


        public void Undo()
        {
             return;
        }


        #endregion

        #region ISelection Members

        public void SelectAll()
        {
            moduleGroupControl1.SelectAll();
        }

        public void DeselectAll()
        {
            moduleGroupControl1.DeselectAll();
        }

        public void InvertSelection()
        {
            moduleGroupControl1.InvertSelection();
        }
        #endregion
    }
}
