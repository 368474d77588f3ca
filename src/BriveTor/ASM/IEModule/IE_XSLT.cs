/*
 * Groups the XSLT rules from IEModule.Initialise and only passes its owning module to the base
 * class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_XSLT : RuleGroupPropertiesImplementation
    {
        public IE_XSLT(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
