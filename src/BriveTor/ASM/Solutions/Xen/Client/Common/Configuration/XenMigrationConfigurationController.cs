/*
 * Supplies the controller that the Xen migration wizard creates. Every constructor argument goes
 * straight to ConfigurationController, and the class replaces only the list of source-platform
 * pages.
 */
using System.Collections.Generic;

using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    internal class XenMigrationConfigurationController : ConfigurationController
    {

        public XenMigrationConfigurationController(ConfigurationWizard host, BriveTor.ASM.Common.Extensions.ISolutionTemplate solution, SolutionConfig solutionConfig, ConfigurationWizardMode wizardMode)
            : base(host, solution, solutionConfig, wizardMode)
        {

        }

        public XenMigrationConfigurationController(IWizardHostBase host, ISolutionTemplate solution, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform, ConfigurationWizardMode wizardMode)
            : base(host, solution, solutionConfig, solutionPlatform, wizardMode)
        {
        }

        /// <summary>
        /// Builds a new list on each call, in display order: OS version selection first, then
        /// application selection. The application page receives the template held in the inherited
        /// _solution field.
        /// </summary>
        protected override List<WizardPageBase> GetSourcePlatformPages()
        {
            return new List<WizardPageBase>
                       {
                           new OSVersionSelectionPage(),
                           new ApplicationSelectionPage(this._solution),                           
                       };
        }
    }
}
