/*
 * Groups the CSS rendering rules from IEModule.Initialise and only passes its owning module to the
 * base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_CSS : RuleGroupPropertiesImplementation
    {
        public IE_CSS(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
