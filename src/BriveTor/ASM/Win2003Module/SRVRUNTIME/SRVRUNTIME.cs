
/*
 * Declares a rule group that only forwards its RuleModule to RuleGroupPropertiesImplementation, so
 * all of the group's behaviour comes from that base class.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2003Module.SRVRUNTIME
{
	// constructor must have same perms as class
	public class SRVRUNTIME : RuleGroupPropertiesImplementation
	{
		public SRVRUNTIME(RuleModule rule_module) : base (rule_module)
		{}
	}
}
