/*
 * Rule group type that defines no members beyond a constructor forwarding the rule module to the
 * base.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.HARDCODED8
{
	public class HARDCODED8 : RuleGroupPropertiesImplementation
    {
        public HARDCODED8(RuleModule rule_module) : base(rule_module) { }
    }
}
