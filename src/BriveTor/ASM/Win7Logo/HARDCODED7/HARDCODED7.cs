using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.HARDCODED7
{
    /// <summary>
    /// Rule group for the HARDCODED7 rules; every behaviour comes from its base.
    /// </summary>
    public class HARDCODED7 : RuleGroupPropertiesImplementation
    {
        public HARDCODED7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
