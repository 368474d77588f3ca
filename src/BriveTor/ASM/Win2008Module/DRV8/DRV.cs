/*
 * Rule group whose only code passes the rule module on to the base class constructor.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.DRV8
{
	public class DRV8 : RuleGroupPropertiesImplementation
    {
        public DRV8(RuleModule rule_module) : base(rule_module) { }
    }
}
