using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.OFFICE7
{
    public class OFFICE7 : RuleGroupPropertiesImplementation
    {
        public OFFICE7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
