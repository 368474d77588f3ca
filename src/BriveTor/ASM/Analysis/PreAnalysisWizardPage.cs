using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Controls;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Profiles;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Analysis
{
    /// <summary>
    /// Analysis wizard page choosing the modules to analyse the applications with (and whether to re-analyse).
    /// </summary>
    internal class PreAnalysisWizardPage : DesignableAnalysisWizardPage, ISelection
    {
        /// <summary>
        /// Web modules are recognised only by this product name.
        /// </summary>
        private const string WebModuleProductName = "WebApp Compatibility Manager";

        private BriveTorTitleLabel lblTitle;
        private Label lblApplications;
        private CheckBox chkForceReanalysis;
        private BriveTor.ASM.Controls.ModuleOverviewPanel moduleOverviewPanel;
        private ToolStripButton btnChangeSelection;

        /// <summary>
        /// Gets or sets true if the page offers to go back and change the selection.
        /// </summary>
        public bool ShowChangeSelection { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PreAnalysisWizardPage" /> class.
        /// </summary>
        public PreAnalysisWizardPage()
        {
            this.InitializeComponent();

            this.btnChangeSelection = new ToolStripButton();
            this.btnChangeSelection.Name = "btnChangeSelection";
            this.btnChangeSelection.Text = "Change Selection";
        }

        #endregion

        #region DesignableAnalysisWizardPage derived methods

        /// <summary>
        /// Shows the modules that can analyse the applications, the analysis' own modules checked.
        /// </summary>
        /// <param name="data">The wizard data.</param>
        public override void OnShown(AnalysisWizardData data)
        {
            AnalysisTargetInfo info = data.Info;
            // An analysis of selected applications that arrives with none falls back to the
            // application list persisted in the user profile.
            if (info.AnalyseSelectedApps && !info.AnyApplications())
            {
                info.Applications = UserProfile.Instance.PersistentData.RetrieveAppList();
            }

            // ShowChangeSelection is read on every showing, so it can change between showings.
            this.btnChangeSelection.Visible = this.ShowChangeSelection;
            this.chkForceReanalysis.Checked = info.ForceReanalysis;

            int appCount = info.AnyApplications() ? info.GetAllSelectedApplications().Count : 0;
            this.lblApplications.Text = appCount == 1 ? "1 application selected" : appCount + " applications selected";

            // Clearing first keeps modules from being added twice when the page is shown again.
            this.moduleOverviewPanel.Clear();
            try
            {
                List<RuleModule> modules = this.GetModulesToShow(info);
                info.ApplyModuleTargetProducts(modules);

                // Per-module details are known for the analysis' own modules only
                Dictionary<int, string> details = info.AnyTargetModules() || info.Modules != null ? info.GetDetailsForTargetModules(modules) : null;

                this.moduleOverviewPanel.AddModules(modules, this.GetPreselectedModuleIds(info), details);
                // Next is enabled only when at least one application is selected. Any failure
                // while loading modules disables Next and shows the error instead.
                this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Next, appCount > 0);
            }
            catch (Exception ex)
            {
                this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Next, false);
                ErrorForm ef = new ErrorForm();
                ef.Message = ex.Message;
                ef.Technical = ex.ToString();
                ef.ShowDialog(this);
            }
        }

        /// <summary>
        /// Hands the checked modules and the re-analysis choice on to the analysis.
        /// </summary>
        /// <param name="data">The wizard data.</param>
        public override void OnNext(AnalysisWizardData data)
        {
            List<int> moduleIds = this.moduleOverviewPanel.GetSelectedModules().Select(m => m.Id).ToList();
            // An empty module choice keeps the wizard on this page and leaves data.Info untouched.
            if (!moduleIds.Any())
            {
                MessageBox.Show(this, "Please select at least one module to analyze the applications with.", "Analyze", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.CancelNext = true;
                return;
            }

            // The module selection and the re-analysis flag are written only after the check above
            // passes.
            data.Info.SetSelectedModules(moduleIds);
            data.Info.ForceReanalysis = this.chkForceReanalysis.Checked;
        }

        /// <summary>
        /// Gets the extra buttons.
        /// </summary>
        public override List<ToolStripButton> GetExtraButtons()
        {
            return new List<ToolStripButton>() { this.btnChangeSelection };
        }

        /// <summary>
        /// Gets the extra button actions.
        /// </summary>
        public override Dictionary<ToolStripButton, Action<AnalysisWizardData>> GetExtraButtonActions()
        {
            return new Dictionary<ToolStripButton, Action<AnalysisWizardData>>()
            {
                { this.btnChangeSelection, d => this.RaiseRequestBack() }
            };
        }

        #endregion

        #region ISelection

        public void SelectAll()
        {
            this.moduleOverviewPanel.SelectAll();
        }

        public void DeselectAll()
        {
            this.moduleOverviewPanel.DeselectAll();
        }

        public void InvertSelection()
        {
            this.moduleOverviewPanel.InvertSelection();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// The licensed active modules of the analysis' type (only its target modules where it names them).
        /// </summary>
        private List<RuleModule> GetModulesToShow(AnalysisTargetInfo info)
        {
            // A null result counts as no modules, so the panel is left empty rather than failing.
            IEnumerable<RuleModule> modules = AnalysisHelper.GetActiveModules() ?? new List<RuleModule>();
            // Target modules named by the analysis replace the module-type filter below. Only
            // modules returned by GetActiveModules are searched, so a target module missing from
            // that list is not shown.
            if (info.AnyTargetModules())
            {
                List<int> targetIds = info.GetAnalysisModuleIds();
                return modules.Where(m => targetIds.Contains(m.Id)).ToList();
            }

            // ModuleType.All, or any type other than Web and Desktop, keeps every active module.
            // Web and desktop modules are told apart only by their ProductName.
            if (info.ModuleType == ModuleType.Web)
            {
                modules = modules.Where(m => m.ProductName == WebModuleProductName);
            }
            else if (info.ModuleType == ModuleType.Desktop)
            {
                modules = modules.Where(m => m.ProductName != WebModuleProductName);
            }

            return modules.ToList();
        }

        /// <summary>
        /// With target modules, the preselection follows their IsSelected flags. Otherwise it is
        /// info.Modules as it stands, which may be null.
        /// </summary>
        private List<int> GetPreselectedModuleIds(AnalysisTargetInfo info)
        {
            if (info.AnyTargetModules())
            {
                return info.ModuleTargetInfos.Where(m => m.IsSelected).Select(m => m.ModuleId).ToList();
            }

            return info.Modules;
        }

        private void InitializeComponent()
        {
            this.lblTitle = new BriveTorTitleLabel();
            this.lblApplications = new Label();
            this.chkForceReanalysis = new CheckBox();
            this.moduleOverviewPanel = new BriveTor.ASM.Controls.ModuleOverviewPanel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Which modules would you like to analyze the applications with?";
            // 
            // lblApplications
            // 
            this.lblApplications.Dock = DockStyle.Top;
            this.lblApplications.Name = "lblApplications";
            this.lblApplications.Padding = new Padding(7, 0, 0, 0);
            this.lblApplications.Size = new Size(750, 24);
            this.lblApplications.TabIndex = 1;
            this.lblApplications.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // chkForceReanalysis
            // 
            this.chkForceReanalysis.Dock = DockStyle.Bottom;
            this.chkForceReanalysis.Name = "chkForceReanalysis";
            this.chkForceReanalysis.Padding = new Padding(7, 0, 0, 0);
            this.chkForceReanalysis.Size = new Size(750, 28);
            this.chkForceReanalysis.TabIndex = 3;
            this.chkForceReanalysis.Text = "Re-analyze applications that are already analyzed";
            // 
            // moduleOverviewPanel
            // 
            this.moduleOverviewPanel.Dock = DockStyle.Fill;
            this.moduleOverviewPanel.Name = "moduleOverviewPanel";
            this.moduleOverviewPanel.TabIndex = 2;
            // 
            // PreAnalysisWizardPage
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.moduleOverviewPanel);
            this.Controls.Add(this.chkForceReanalysis);
            this.Controls.Add(this.lblApplications);
            this.Controls.Add(this.lblTitle);
            this.Name = "PreAnalysisWizardPage";
            this.Size = new Size(750, 536);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
