using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.LEGACY
{
    /// <summary>
    /// Rule group for the rules in this namespace. All of its behaviour comes from the base class.
    /// </summary>
    public class LEGACY : RuleGroupPropertiesImplementation
    {
        public LEGACY(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
