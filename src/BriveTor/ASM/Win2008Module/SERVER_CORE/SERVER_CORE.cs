/*
 * Rule group subclass with no added logic; the rule module goes straight to the base constructor
 * on creation.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.SERVER_CORE
{
	public class SERVER_CORE : RuleGroupPropertiesImplementation
    {
        public SERVER_CORE(RuleModule rule_module) : base(rule_module) { }
    }
}
