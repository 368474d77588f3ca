using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.ComponentModel;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    /// <summary>
    /// Provides the form that hosts the configuration wizard, titled with the solution name and
    /// kept out of the taskbar. Each constructor matches one controller constructor and gets its
    /// controller from a virtual factory, so a derived wizard can supply a derived controller. The
    /// controller is then set as WizardController. SolutionConfig and ActivePlatform are read from
    /// the controller's data, and RunAnalysis and Success are plain flags for callers to set and
    /// read.
    /// </summary>
    public class ConfigurationWizard : WizardHostWorkFlowForm
    {
        private readonly ConfigurationController _controller;
        private readonly ConfigurationWizardMode _mode;
        private IContainer components = null;

        public ConfigurationWizard(
            ISolutionTemplate solution,
            SolutionConfig solutionConfig,
            ConfigurationWizardMode mode)
        {
            InitializeComponent();

            // The title is built from the solution's name, so it is fixed when the form is
            // created.
            Text = string.Format(Strings.ConfigureXSolution, solution.Name);

            _mode = mode;
            // CreateController is virtual and is called here in the constructor, so any override
            // runs before a derived class's own constructor body.
            _controller = CreateController(solution, solutionConfig, mode);
            WizardController = _controller;
            ShowInTaskbar = false;
        }

        public ConfigurationWizard(
            ISolutionTemplate solution,
            SolutionConfig solutionConfig,
            SolutionPlatform solutionPlatform,
            ConfigurationWizardMode mode)
        {
            InitializeComponent();

            Text = string.Format(Strings.ConfigureXSolution, solution.Name);

            _mode = mode;
            // This overload also passes an existing platform, which the controller sets as the
            // active platform.
            _controller = CreateController(solution, solutionConfig, solutionPlatform, mode);
            WizardController = _controller;
            ShowInTaskbar = false;
        }

        protected virtual ConfigurationController CreateController(ISolutionTemplate solution, SolutionConfig solutionConfig, ConfigurationWizardMode mode)
        {
            return new ConfigurationController(this, solution, solutionConfig, mode);
        }

        protected virtual ConfigurationController CreateController(ISolutionTemplate solution, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform, ConfigurationWizardMode mode)
        {
            return new ConfigurationController(this, solution, solutionConfig, solutionPlatform, mode);
        }

        public ConfigurationWizardMode Mode { get { return _mode; } }
        public SolutionConfig SolutionConfig { get { return _controller.SolutionConfig; } }
        public SolutionPlatform ActivePlatform { get { return _controller.ActivePlatform; } }
        /// <summary>
        /// Nothing in this class reads or sets these flags, so their meaning depends on the code
        /// that opens the wizard.
        /// </summary>
        public bool RunAnalysis { get; set; }
        public bool Success { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationWizard));
            this.SuspendLayout();
            // 
            // ConfigurationWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimizeBox = false;
            this.Name = "ConfigurationWizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
