/*
 * Rule group that inherits all behavior, supplying only a constructor that passes the rule module
 * up.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.TERMSRV8
{
	public class TERMSRV8 : RuleGroupPropertiesImplementation
    {
        public TERMSRV8(RuleModule rule_module) : base(rule_module) { }
    }
}
