using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.XPSP3
{
    /// <summary>
    /// Rule group for the XPSP3 rules; all behaviour comes from the base class.
    /// </summary>
    public class XPSP3 : RuleGroupPropertiesImplementation
    {
        public XPSP3(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
