/*
 * Rule group with only a constructor, which gives the rule module to the base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.WRP8
{
	public class WRP8 : RuleGroupPropertiesImplementation
    {
        public WRP8(RuleModule rule_module) : base(rule_module) { }
    }
}
