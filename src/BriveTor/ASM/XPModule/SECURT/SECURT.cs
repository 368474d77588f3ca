using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.SECURT
{
    /// <summary>
    /// Rule group for the SECURT rules; all behaviour comes from the base class.
    /// </summary>
    public class SECURT : RuleGroupPropertiesImplementation
    {
        public SECURT(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
