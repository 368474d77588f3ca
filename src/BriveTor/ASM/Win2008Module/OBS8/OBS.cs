/*
 * Empty rule group: the constructor passes the rule module up, and the base class supplies
 * everything else.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.OBS8
{
	public class OBS8 : RuleGroupPropertiesImplementation
    {
        public OBS8(RuleModule rule_module) : base(rule_module) { }
    }
}
