using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common.RuleModules;



namespace BriveTor.ASM.ASM_64Bit.OSV64
{
    /// <summary>
    /// This class is merely a collection of rule groups.
    /// Its used to provide some structure to the hierarchy for the rule module.
    /// </summary>
    public class OSV64 : RuleGroupPropertiesImplementation       
    {
        /// <summary>
        /// Adds no members. The constructor only hands the rule module to the base.
        /// </summary>
        public OSV64(RuleModule rule_module) : base(rule_module) { }      
    }
}
