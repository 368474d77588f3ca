using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.DEPREC
{
    /// <summary>
    /// Has no members of its own; the rule module goes straight to the base.
    /// </summary>
    public class DepComp : RuleGroupPropertiesImplementation
    {
        public DepComp(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
