/*
 * Declares a class with no members of its own beyond a constructor that passes its RuleModule to
 * RuleGroupPropertiesImplementation.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS
{
    public class KEYPATHS : Common.RuleModules.RuleGroupPropertiesImplementation
    {
        public KEYPATHS(RuleModule rule_module) : base(rule_module) { }
    }
}
