using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ASM_64Bit.HARDCODEDx64
{
   public class HARDCODEDx64 : RuleGroupPropertiesImplementation
    {
        public HARDCODEDx64(RuleModule rule_module): base(rule_module) { }       
    }
}
