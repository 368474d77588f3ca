/*
 * Empty rule group type whose constructor hands the given rule module to the base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.UAC8
{
	public class UAC8 : RuleGroupPropertiesImplementation
    {
        public UAC8(RuleModule rule_module) : base(rule_module) { }
    }
}
