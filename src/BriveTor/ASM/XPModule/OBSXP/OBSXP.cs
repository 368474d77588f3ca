using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.OBSXP
{
    /// <summary>
    /// Rule group for the rules in this namespace. All of its behaviour comes from the base class.
    /// </summary>
    public class OBSXP : RuleGroupPropertiesImplementation
    {
        public OBSXP(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
