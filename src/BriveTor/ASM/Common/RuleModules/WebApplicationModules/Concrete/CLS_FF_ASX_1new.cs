/*
 * Defines a SQL-driven rule whose query comes from the named embedded resource, passed unchanged
 * to the SQLRule base constructor.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules.WebApplicationModules.Concrete
{
    public class FF_ASX_1new : SQLRule
    {
        private static string ResourceName="BriveTor.ASM.FFModule.ACTIVEX.FF_AX_1.sql";

        public FF_ASX_1new(RuleGroup ruleGroup)
            : base(ruleGroup, ResourceName)
        {
        }
    }
}
