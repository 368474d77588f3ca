/*
 * Declares a class with no members of its own beyond a constructor that hands its RuleModule to
 * RuleGroupPropertiesImplementation.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.InteroperabilityModule.FILES
{
	public class FILES : Common.RuleModules.RuleGroupPropertiesImplementation
	{
        public FILES(RuleModule rule_module) : base(rule_module) { }
    }
}
