/*
 * Rule group that adds no behavior; construction only hands the rule module to the base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.OSV8
{
	public class OSV8 : RuleGroupPropertiesImplementation
    {
        public OSV8(RuleModule rule_module) : base(rule_module) { }
    }
}
