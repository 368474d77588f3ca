/*
 * Ties the Xen migration wizard to its controller. Each constructor forwards to
 * ConfigurationWizard, and the two CreateController overrides are chosen by whether a
 * SolutionPlatform is supplied. Both build a XenMigrationConfigurationController with this wizard
 * as its host.
 */
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;


namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class XenMigrationConfigurationWizard : ConfigurationWizard
    {
        public XenMigrationConfigurationWizard(ISolutionTemplate solution, SolutionConfig solutionConfig, ConfigurationWizardMode mode)
            : base(solution, solutionConfig, mode)
        {
        }

        public XenMigrationConfigurationWizard(ISolutionTemplate solution, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform, ConfigurationWizardMode mode)
            : base(solution, solutionConfig,solutionPlatform, mode)
        {
        }

        /// <summary>
        /// Passes the wizard itself as host, which selects the controller's ConfigurationWizard
        /// overload. The platform-aware override below hands the same wizard to the IWizardHostBase
        /// overload instead.
        /// </summary>
        protected override ConfigurationController CreateController(ISolutionTemplate solution, SolutionConfig solutionConfig, ConfigurationWizardMode mode)
        {
            return new XenMigrationConfigurationController(this, solution, solutionConfig, mode);
        }

        protected override ConfigurationController CreateController(ISolutionTemplate solution, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform, ConfigurationWizardMode mode)
        {
            return new XenMigrationConfigurationController(this, solution, solutionConfig, solutionPlatform, mode);
        }

       
    }
}
