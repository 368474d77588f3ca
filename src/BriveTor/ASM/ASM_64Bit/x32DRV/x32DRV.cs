using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common.RuleModules;



namespace BriveTor.ASM.ASM_64Bit.x32DRV
{
    /// <summary>
    /// Adds nothing to RuleGroupPropertiesImplementation beyond taking the rule module.
    /// </summary>
    public class x32DRV : RuleGroupPropertiesImplementation
    {
        public x32DRV(RuleModule rule_module) : base(rule_module) { }      
    }
}
