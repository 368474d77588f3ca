using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VRUNTIM
{
    /// <summary>
    /// Adds nothing to RuleGroupPropertiesImplementation; it only passes the rule module on.
    /// </summary>
    public class VRUNTIM : RuleGroupPropertiesImplementation
    {
        public VRUNTIM(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
