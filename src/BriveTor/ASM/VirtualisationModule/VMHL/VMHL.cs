using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    public class VMHL : RuleGroupPropertiesImplementation
    {
        /// <summary>
        /// Only passes the rule module to the base, which supplies all group behaviour.
        /// </summary>
        public VMHL(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
