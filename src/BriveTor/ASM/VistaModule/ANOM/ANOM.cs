using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.ANOM
{
    /// <summary>
    /// Adds nothing to RuleGroupPropertiesImplementation; it only passes the rule module on.
    /// </summary>
    public class ANOM : RuleGroupPropertiesImplementation
    {
        public ANOM(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
