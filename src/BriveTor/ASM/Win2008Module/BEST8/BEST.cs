/*
 * Empty rule group whose behavior all comes from the base class, which receives the given rule
 * module.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.BEST8
{
	public class BEST8 : RuleGroupPropertiesImplementation
    {
        public BEST8(RuleModule rule_module) : base(rule_module) { }
    }
}
