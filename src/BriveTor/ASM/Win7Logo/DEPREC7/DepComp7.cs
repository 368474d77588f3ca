using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// Rule group with no behaviour of its own beyond the base class.
    /// </summary>
    public class DepComp7 : RuleGroupPropertiesImplementation
    {
        public DepComp7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
