using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VDCOM
{
    /// <summary>
    /// Rule group for the VDCOM rules, adding nothing to the base.
    /// </summary>
    public class VDCOM : RuleGroupPropertiesImplementation
    {
        public VDCOM(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
