using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.WRP7
{
    /// <summary>
    /// Rule group holding the WRP7 rules; adds nothing beyond its base.
    /// </summary>
    public class WRP7 : RuleGroupPropertiesImplementation
    {
        public WRP7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
