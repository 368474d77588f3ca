/*
 * Rule group type that adds nothing of its own; its constructor forwards the rule module to the
 * base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.ANOM8
{
	public class ANOM8 : RuleGroupPropertiesImplementation
    {
        public ANOM8(RuleModule rule_module) : base(rule_module) { }
    }
}
