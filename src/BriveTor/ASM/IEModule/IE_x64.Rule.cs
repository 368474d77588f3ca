/*
 * Groups the x64 SQL-only rules from IEModule.Initialise and only passes its owning module to the
 * base class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule
{
    public class IE_x64 : RuleGroupPropertiesImplementation
    {
        public IE_x64(RuleModule rule_module)
            : base(rule_module)
        {

        }
    }
}
