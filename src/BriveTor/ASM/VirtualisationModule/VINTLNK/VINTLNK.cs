using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    /// <summary>
    /// Rule group that adds nothing to its base; the constructor only forwards the module.
    /// </summary>
    public class VINTLNK : RuleGroupPropertiesImplementation
    {
        public VINTLNK(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
