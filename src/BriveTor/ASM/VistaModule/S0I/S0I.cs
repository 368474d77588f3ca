using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.S0I
{
    /// <summary>
    /// Rule group for this module; everything comes from the base, given the owning module.
    /// </summary>
    public class S0I : RuleGroupPropertiesImplementation
    {
        public S0I(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
