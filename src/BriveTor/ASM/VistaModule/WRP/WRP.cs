using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.WRP
{
    /// <summary>
    /// The Vista module's Windows Resource Protection rule group; all behaviour is inherited.
    /// </summary>
    public class WRP : RuleGroupPropertiesImplementation
    {
        public WRP(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
