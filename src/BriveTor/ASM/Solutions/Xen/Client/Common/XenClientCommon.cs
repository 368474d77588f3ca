/*
 * Drives the plugin's solution screens. It loads solution configurations through the
 * SolutionManager that a subclass creates, wraps each one in a SolutionControl and publishes them
 * on a single Dashboard inside the plugin holder's control. Instantiate must run first, because it
 * stores the plugin holder that Activate, RunWizard and TopForm read, and it creates the dashboard
 * that PopulateMenu and RunWizard use. Create and Edit open a modal ConfigurationWizard; on
 * success the result is added to or updated on the dashboard, optionally analyzed, and the side
 * menu is refreshed. Dashboard events come back here to delete, re-edit or analyze a
 * configuration.
 */
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WizardFramework.Controls;
using BriveTor.ASM.Solutions.Xen.Client.Common.Configuration;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public abstract class XenClientCommon : XenCommon
    {
        #region Fields

        private IPluginHolder _pluginHolder;
        protected SolutionManager _solutionManager;
        private Dashboard _dashboard;
        private ConfigurationData _data;

        /// <summary>
        /// Caches the licensing result for Enable; null means it has not been computed yet.
        /// </summary>
        protected bool? _enable = null;
        #endregion

        #region Properties
        /// <summary>
        /// InitSolutionManager runs from this base constructor, so a subclass override executes
        /// before the subclass's own constructor body and cannot rely on fields that body sets.
        /// </summary>
        public XenClientCommon() 
            :base()
        {
            Name = "XenDesktop 7 Upgrade";
            TitleDescription = Strings.Title;
            AnalysisDataPovider = new XenUpgradeAnalysisDataProvider();

            InitSolutionManager();
        }

        /// <summary>
        /// Initailize a proper SolutionManager
        /// </summary>
        protected abstract void InitSolutionManager();

        /// <summary>
        /// This is the form that contains the plugin holder's control. RunWizard uses it as the
        /// dialog owner when the caller passes none.
        /// </summary>
        private Form TopForm
        {
            get { return _pluginHolder.PluginHolder.FindForm(); }
        }

        /// <summary>
        /// Builds an otherwise empty configuration; the identifier may stay null.
        /// </summary>
        public static SolutionConfig CreateDefaultSolution(string identifier = null)
        {
            return new SolutionConfig(new XenUpgradeAnalysisDataProvider())
            {
                Identifier = identifier
            };
        }
        #endregion

        #region Implementation of ISolutionModule
        public override IPluginHolder Holder
        {
            get { return _pluginHolder; }
        }

        public override void SaveSelection(List<int> selection, ISolution forSolution)
        {
            // Selections are stored per solution under a key such as "Solution.Selection.abc" for
            // identifier "abc".
            string settingsName = "Solution.Selection." + forSolution.Identifier;
            Facades.UserFacade.SetSelectionByName(selection, settingsName);
        }

        public override List<int> GetSelection(ISolution forSolution)
        {
            string settingsName = "Solution.Selection." + forSolution.Identifier;
            // Distinct drops repeated ids, so a stored selection of 3, 3, 5 comes back as 3, 5.
            return Facades.UserFacade.GetSelectionByName(settingsName).Distinct().ToList();
        }

        protected ConfigurationData Data
        {
            // Created on first access and reused afterwards.
            get { return _data ?? (_data = new ConfigurationData(this)); }
        }

        #region Publication
        public override bool Enable
        {
            get
            {
                // The check runs once per instance, so a licensing change after the first read is
                // not reflected.
                if (_enable.HasValue)
                    return _enable.Value;

                // Both WinServer2012 and x64 must be licensed. The assignment stores the result in
                // _enable and yields it in the same step.
                return (_enable = Data.IsModuleLicensed(RuleModule.WinServer2012) && Data.IsModuleLicensed(RuleModule.x64)).Value;              
            }
        }

        /// <summary>
        /// The field is assigned only after the controls are built; GetSolutions and InitControls
        /// work from the parameter instead.
        /// </summary>
        public override void Instantiate(IPluginHolder form)
        {
            var solutions = GetSolutions(form, this);
            InitControls(form, solutions);
            _pluginHolder = form;
        }

        public override void PopulateMenu(IMenu menu)
        {
            // The report list is reset on every call, so the menu ends up empty when the dashboard
            // has no solutions. Otherwise it gets one ReportItem per dashboard solution.
            menu.ReportItems = new List<ReportItem>();

            if (!_dashboard.AnySolutions)
            {
                return;
            }

            foreach (SolutionConfig solution in _dashboard.Solutions.Select(s => s.Config))
            {
                var reportItem = new ReportItem
                {
                    Identifier = solution.Identifier,
                    Name = solution.Name,
                    ReportData = GetReportsData(solution)
                };

                menu.ReportItems.Add(reportItem);
            }
        }

        public override ReadOnlyCollection<ISolution> Solutions
        {
            get
            {
                // Copies the configurations and points each one's SolutionTemplate at this module
                // before exposing them read-only.
                List<SolutionConfig> list = new List<SolutionConfig>(_solutionManager.GetSolutionConfigs());
                foreach (SolutionConfig solutionConfig in list)
                {
                    solutionConfig.SolutionTemplate = this;
                }
                return new ReadOnlyCollection<ISolution>(list.OfType<ISolution>().ToList());
            }
        }

        public List<SolutionControl> GetSolutions(IPluginHolder form, XenClientCommon template)
        {
            List<SolutionControl> solutions = new List<SolutionControl>();

            // Reading task.Result blocks until the manager returns, so this method is synchronous
            // for its caller, and a failure inside the task surfaces as an AggregateException.
            Task<List<SolutionConfig>> task = Task.Factory.StartNew(() => _solutionManager.GetSolutionConfigs());
            SolutionControl sc;

            foreach (var solutionConfig in task.Result)
            {
                sc = new SolutionControl();
                sc.Configure(solutionConfig, form, template);
                solutions.Add(sc);
            }

            return solutions;
        }

        public override void Activate()
        {
            // FromCurrentSynchronizationContext throws when the calling thread has no
            // synchronization context, so Activate must be called on the UI thread. The
            // continuation then touches controls on that thread while the loading runs in the
            // background.
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            Task.Factory.StartNew(() => GetSolutions(_pluginHolder, this))
                        .ContinueWith(t => Activation(t.Result), scheduler);
        }

        private void Activation(List<SolutionControl> solutions)
        {
            InitControls(_pluginHolder, solutions);

            // When there is no solution yet, configuration starts right away through OnConfig.
            if (!_dashboard.AnySolutions)
            {
                ConfigureSolutions();
            }

            _dashboard.Activate();
            OnActivated();
        }

        public override ISolution Create(System.Windows.Forms.Form owner)
        {
            return RunWizard(ConfigurationWizardMode.CreateSolution, owner: owner);
        }

        public override void Edit(ISolution solution)
        {
            RunWizard(ConfigurationWizardMode.EditSolution, (SolutionConfig)solution);
        }

        public override void Delete(ISolution solution)
        {
            _dashboard.DeleteSolution((SolutionConfig)solution);
        }

        #endregion Publication

        #endregion

        #region Events

        private void DashboardConfig(object sender, EventArgs e)
        {
            ConfigureSolutions();
        }
        #endregion

        #region Privates

        /// <summary>
        /// Returns null when the wizard does not report success, and the dashboard is left
        /// untouched in that case.
        /// </summary>
        private SolutionConfig RunWizard(ConfigurationWizardMode mode, SolutionConfig solutionConfig = null, Form owner = null)
        {
            ConfigurationWizard wizard = GetConfigurationWizard(mode, solutionConfig);

            wizard.ShowDialog(owner ?? TopForm);

            if (!wizard.Success)
                return null;

            // Switches to the holder's form first so that the dashboard being changed is the one
            // on screen.
            if (!_pluginHolder.IsActive)
            {
                _pluginHolder.SwitchForm(_pluginHolder.GetType());
            }

            SolutionControl solution = new SolutionControl();
            solution.Configure(wizard.SolutionConfig, _pluginHolder, this);

            // _dashboard isin't at the main form => need publication
            if (_dashboard.Solutions == null || !_dashboard.Solutions.Any())
            {
                SetSolutionOnDashboard(_pluginHolder.PluginHolder, new[] { solution });
            }
            else
            {
                // A new solution is appended under suspended layout. An edit updates the existing
                // entry from the wizard's configuration instead.
                if (mode == ConfigurationWizardMode.CreateSolution)
                {
                    _pluginHolder.PluginHolder.SuspendLayout();
                    _dashboard.AddSolution(solution);
                    _pluginHolder.PluginHolder.ResumeLayout(true);
                }
                else
                {
                    _dashboard.UpdateSolution(wizard.SolutionConfig);
                }
            }

            if (wizard.RunAnalysis)
            {
                _dashboard.AnalyzeSolution(wizard.SolutionConfig);
            }

            // A failed side-menu refresh shows an error asking for a restart, but the wizard's
            // configuration is still returned.
            try
            {
                RefreshSideBar();
            }
            catch (Exception ex)
            {
                new ErrorForm { Message = Strings.RestartRequired, Technical = Strings.ErrorRefresh + ex.Message }.ShowDialog();
            }

            return wizard.SolutionConfig;
        }

        private void RefreshSideBar()
        {
            _pluginHolder.RefreshSideMenu();
        }

        #region Configuration Workflow Methods

        protected virtual ConfigurationWizard GetConfigurationWizard(ConfigurationWizardMode mode, SolutionConfig solutionConfig)
        {
            return new ConfigurationWizard(this, solutionConfig, mode);
        }

        public virtual ConfigurationWizard GetConfigurationWizard(ConfigurationWizardMode mode, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform)
        {
            return new ConfigurationWizard(this, solutionConfig, solutionPlatform, mode);
        }

        #endregion Configuration Workflow Methods

        private void InitControls(IPluginHolder form, List<SolutionControl> solutions)
        {
            SetSolutionOnDashboard(form.PluginHolder, solutions);
        }

        private void SetSolutionOnDashboard(UserControl control, IEnumerable<SolutionControl> solutions)
        {
            control.SuspendLayout();

            // Only the first call creates the dashboard and subscribes its four events, so the
            // handlers are attached once. Later calls only append the given solutions.
            if (_dashboard == null)
            {
                _dashboard = new Dashboard(solutions)
                {
                    Top = 50,
                    Left = 30,
                    Dock = DockStyle.Fill
                };

                _dashboard.OnConfig += DashboardConfig;
                _dashboard.OnDeleteSolutionConfig += OnDeleteSolutionConfig;
                _dashboard.OnUpdateSolutionConfig += OnUpdateSolutionConfig;
                _dashboard.OnAnalyzeSolutionConfig += OnAnalyzeSolutionConfig;

                //Remove from any Parent
                control.Controls.OfType<Dashboard>().ToList().ForEach(d => { d.Parent.Controls.Remove(d); });

                // The existing Dashboard children are snapshotted with ToList before removal, so
                // the Controls collection is not modified while it is being enumerated.
                control.Controls.Add(_dashboard);
            }
            else
            {
                foreach (SolutionControl solution in solutions)
                {
                    _dashboard.AddSolution(solution);
                }
            }

            control.ResumeLayout(true);
        }

        private void OnDeleteSolutionConfig(object sender, DataEventArgs<SolutionConfig> dataEventArgs)
        {
            _solutionManager.DeleteSolution(dataEventArgs.Data);
            RefreshSideBar();
        }

        private void OnUpdateSolutionConfig(object sender, DataEventArgs<SolutionConfig> dataEventArgs)
        {
            // The side menu is refreshed here even when the wizard was cancelled. On success
            // RunWizard has already refreshed it.
            RunWizard(ConfigurationWizardMode.EditSolution, dataEventArgs.Data);
            RefreshSideBar();
        }

        private void OnAnalyzeSolutionConfig(object sender, DataEventArgs<SolutionConfig> dataEventArgs)
        {
            _pluginHolder.Analyze(dataEventArgs.Data);
        }

        private void ConfigureSolutions()
        {
            OnConfig();
        }

        #endregion Privates
    }
}
