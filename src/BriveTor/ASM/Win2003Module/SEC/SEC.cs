
/*
 * Rule group whose constructor passes its RuleModule straight to
 * RuleGroupPropertiesImplementation, which provides everything else the group does.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2003Module.SEC
{
	// constructor must have same perms as class
	public class SEC : RuleGroupPropertiesImplementation
	{
		public SEC(RuleModule rule_module) : base (rule_module)
		{}
	}
}
