using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.UAC7
{
    /// <summary>
    /// Rule group holding the UAC7 rules; adds nothing beyond its base.
    /// </summary>
    public class UAC7 : RuleGroupPropertiesImplementation
    {
        public UAC7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
