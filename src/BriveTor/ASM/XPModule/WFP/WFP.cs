using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.WFP
{
    /// <summary>
    /// Rule group for the WFP rules; all behaviour comes from the base class.
    /// </summary>
    public class WFP : RuleGroupPropertiesImplementation
    {
        public WFP(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
