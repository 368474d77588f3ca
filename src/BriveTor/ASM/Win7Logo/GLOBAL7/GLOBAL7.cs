using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.GLOBAL7
{
    public class GLOBAL7 : RuleGroupPropertiesImplementation
    {
        public GLOBAL7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
