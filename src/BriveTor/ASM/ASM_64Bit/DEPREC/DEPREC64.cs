using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common.RuleModules;



namespace BriveTor.ASM.ASM_64Bit.DEPREC
{
    /// <summary>
    /// Adds nothing to RuleGroupPropertiesImplementation beyond taking the rule module.
    /// </summary>
    public class DEPREC64 : RuleGroupPropertiesImplementation
    {
        public DEPREC64(RuleModule rule_module) : base(rule_module) { }
    }
}
