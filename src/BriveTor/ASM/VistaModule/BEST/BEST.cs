using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.BEST
{
    /// <summary>
    /// Adds nothing to RuleGroupPropertiesImplementation; it only passes the rule module on.
    /// </summary>
    public class BEST : RuleGroupPropertiesImplementation
    {
        public BEST(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
