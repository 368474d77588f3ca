using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    /// <summary>
    /// Rule group for the VOS rules. It adds nothing to the base implementation.
    /// </summary>
    public class VOS : RuleGroupPropertiesImplementation
    {
        public VOS(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
