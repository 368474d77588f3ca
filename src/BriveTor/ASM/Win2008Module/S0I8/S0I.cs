/*
 * Rule group with no members of its own, built by passing a rule module to the base.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.S0I8
{
	public class S0I8 : RuleGroupPropertiesImplementation
    {
        public S0I8(RuleModule rule_module) : base(rule_module) { }
    }
}
