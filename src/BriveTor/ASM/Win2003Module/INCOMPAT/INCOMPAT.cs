
/*
 * Registers a rule group whose constructor only hands its RuleModule to
 * RuleGroupPropertiesImplementation, so all of its behaviour is inherited from that base class.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2003Module.INCOMPAT
{
	// constructor must have same perms as class
	public class INCOMPAT : RuleGroupPropertiesImplementation
	{
		public INCOMPAT(RuleModule rule_module) : base (rule_module)
		{}
	}
}
