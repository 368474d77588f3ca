using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.DRV7L
{
    /// <summary>
    /// Rule group with no behaviour of its own beyond the base class.
    /// </summary>
    public class DRV7 : RuleGroupPropertiesImplementation
    {
        public DRV7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
