/*
 * Rule group type that adds nothing beyond passing its owning module to
 * RuleGroupPropertiesImplementation.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_MODES : RuleGroupPropertiesImplementation
    {
        public IE_MODES(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
