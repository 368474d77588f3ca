/*
 * Groups the ActiveX rules built in IEModule.Initialise and only passes its owning module to the
 * base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_ACTIVEX : RuleGroupPropertiesImplementation
    {
        public IE_ACTIVEX(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
