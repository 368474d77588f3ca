using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.UAC
{
    /// <summary>
    /// Rule group for this module; everything comes from the base, given the owning module.
    /// </summary>
    public class UAC : RuleGroupPropertiesImplementation
    {
        public UAC(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
