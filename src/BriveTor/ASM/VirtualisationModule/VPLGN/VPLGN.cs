using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VPLGN
{
    /// <summary>
    /// Rule group for the VPLGN rules. It adds nothing to the base implementation.
    /// </summary>
    public class VPLGN : RuleGroupPropertiesImplementation
    {
        public VPLGN(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
