using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.OSV
{
    /// <summary>
    /// Rule group for this module; everything comes from the base, given the owning module.
    /// </summary>
    public class OSV : RuleGroupPropertiesImplementation
    {
        public OSV(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
