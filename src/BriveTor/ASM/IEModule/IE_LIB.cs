/*
 * Groups the script library rules from IEModule.Initialise and only passes its owning module to
 * the base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_LIB : RuleGroupPropertiesImplementation
    {
        public IE_LIB(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
