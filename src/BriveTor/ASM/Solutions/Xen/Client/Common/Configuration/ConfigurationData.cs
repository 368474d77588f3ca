/*
 * Holds the state shared by every page of the configuration wizard, which is the solution being
 * edited, the active platform, the flow and a list of all solutions. It also answers whether a
 * rule module is licensed. The constructor calls ModuleFacade for the licensed module identifiers
 * and reads all solutions through the template's analysis data provider, so it does both lookups
 * once when it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using XUC = BriveTor.ASM.Solutions.XenUpgrade.Common.XenUpgradeUtilities;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class ConfigurationData
    {
        private List<string> licensedmodules;
        public SolutionConfig SolutionConfig { get; set; }
        public SolutionPlatform ActivePlatform { get; set; }
        public List<SolutionConfig> AllSolutions;

        /// <summary>
        /// Maps each rule module to the identifier string compared against the licensed module
        /// list.
        /// </summary>
        private Dictionary<RuleModule, string> _ruleModuleToRuleModuleName = new Dictionary<RuleModule, string>
        {
            {RuleModule.WinXP, "XPRuleModule"},
            {RuleModule.Win7, "Win7Module"},
            {RuleModule.Win8, "Win8Module"},
            {RuleModule.AppV, "VirtualisationRuleModule"},
            {RuleModule.x64, "x64BitModule"},
            {RuleModule.WinServer2012, "Win2012Module"},
            {RuleModule.XenApp, "XenAppRuleModule"},
            {RuleModule.XenMigration, "XenMigrationModule"},
            {RuleModule.XenUpgrade, "XenUpgradeModule"},
            {RuleModule.XenAppAdoption, "XenAppAdoptionModule"},
        };

        private ISolutionTemplate _solutionTemplate;

        // Private data
        // Memento. Snapshot of the solution configuration.
        private SolutionConfig memento;

        // Flow
        public WizardFlowType WizardFlowType;

        #region constructor

        public ConfigurationData(ISolutionTemplate solutionTemplate)
        {
            _solutionTemplate = solutionTemplate;

            licensedmodules = ModuleFacade.GetLicensedModules().Select(m => m.Identifier).ToList();

            AllSolutions = XUC.ReadAllSolutions(new SolutionDataRetriever(solutionTemplate.AnalysisDataPovider), solutionTemplate);
        }
        #endregion

        public ISolutionTemplate SolutionTemplate { get { return _solutionTemplate; } }

        public void SetInitialPoint(bool recreate)
        {
            // This reduces to recreate or no snapshot yet, so calling with false keeps the first
            // snapshot, while true always replaces it, and SolutionConfig must be non-null when a
            // clone is taken.
            if (recreate || !recreate && memento == null)
            {
                memento = (SolutionConfig)SolutionConfig.Clone();
            }
        }

        public bool IsModuleLicensed(RuleModule module)
        {
            // The comparison ignores case, so "win7module" matches "Win7Module", and a module
            // missing from the table makes the dictionary indexer throw KeyNotFoundException.
            return licensedmodules.Any(m => m.Equals(_ruleModuleToRuleModuleName[module], StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
