using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.S0I7
{
    /// <summary>
    /// Rule group holding the S0I7 rules; adds nothing beyond its base.
    /// </summary>
    public class S0I7 : RuleGroupPropertiesImplementation
    {
        public S0I7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
