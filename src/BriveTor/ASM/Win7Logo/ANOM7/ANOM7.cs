using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.ANOM7
{
    /// <summary>
    /// Rule group with no behaviour of its own beyond the base class.
    /// </summary>
    public class ANOM7 : RuleGroupPropertiesImplementation
    {
        public ANOM7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
