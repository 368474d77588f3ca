/*
 * Groups the obsolete-feature rules from IEModule.Initialise and only passes its owning module to
 * the base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_OBS : RuleGroupPropertiesImplementation
    {
        public IE_OBS(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
