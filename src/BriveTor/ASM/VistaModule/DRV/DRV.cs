using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.DRV
{
    /// <summary>
    /// Has no members of its own; the rule module goes straight to the base.
    /// </summary>
    public class DRV : RuleGroupPropertiesImplementation
    {
        public DRV(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
