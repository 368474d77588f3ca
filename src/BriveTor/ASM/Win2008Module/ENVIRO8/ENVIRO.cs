/*
 * Rule group subclass that relies entirely on the base class, passing it the rule module.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.ENVIRO8
{
	public class ENVIRO8 : RuleGroupPropertiesImplementation
    {
        public ENVIRO8(RuleModule rule_module) : base(rule_module) { }
    }
}
