using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ASM_64Bit.x64bit
{
    public class SHELL : RuleGroupPropertiesImplementation
    {
        public SHELL(RuleModule rule_module) : base(rule_module) { }       
    }
}
