
/*
 * Defines a rule group with no members beyond a constructor that forwards the RuleModule to
 * RuleGroupPropertiesImplementation, which supplies the group's behaviour.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2003Module.LEGTECH
{
	// constructor must have same perms as class
	public class LEGTECH : RuleGroupPropertiesImplementation
	{
		public LEGTECH(RuleModule rule_module) : base (rule_module)
		{}
	}
}
