using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.SP1
{
    /// <summary>
    /// Rule group for this module; everything comes from the base, given the owning module.
    /// </summary>
    public class SP1 : RuleGroupPropertiesImplementation
    {
        public SP1(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
