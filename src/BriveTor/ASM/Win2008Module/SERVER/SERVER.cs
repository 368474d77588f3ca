/*
 * Rule group type whose constructor forwards the rule module to the base class and does nothing
 * else.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.SERVER
{
	public class SERVER : RuleGroupPropertiesImplementation
    {
        public SERVER(RuleModule rule_module) : base(rule_module) { }
    }
}
