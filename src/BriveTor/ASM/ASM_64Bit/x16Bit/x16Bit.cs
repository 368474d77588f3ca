using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;


namespace BriveTor.ASM.ASM_64Bit.x16Bit
{
    public class x16Bit : RuleGroupPropertiesImplementation
    {
        public x16Bit(RuleModule rule_module): base(rule_module) { }       
    }
}
