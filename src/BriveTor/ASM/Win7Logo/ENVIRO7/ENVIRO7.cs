using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    /// <summary>
    /// Rule group class; all behaviour comes from RuleGroupPropertiesImplementation unchanged.
    /// </summary>
    public class ENVIRO7 : RuleGroupPropertiesImplementation
    {
        public ENVIRO7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
