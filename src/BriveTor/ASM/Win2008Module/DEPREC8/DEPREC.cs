/*
 * Rule group with no added members, which hands its rule module to the inherited constructor.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.DEPREC8
{
	public class DepComp8 : RuleGroupPropertiesImplementation
    {
        public DepComp8(RuleModule rule_module) : base(rule_module) { }
    }
}
