using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.XPOSV
{
    /// <summary>
    /// Rule group for the XPOSV rules; all behaviour comes from the base class.
    /// </summary>
    public class XPOSV : RuleGroupPropertiesImplementation
    {
        public XPOSV(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
