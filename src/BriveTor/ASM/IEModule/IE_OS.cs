/*
 * Groups the OS rules from IEModule.Initialise and only passes its owning module to the base
 * class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_OS : RuleGroupPropertiesImplementation
    {
        public IE_OS(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
