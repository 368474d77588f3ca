/*
 * Gives rule modules a generic base whose name RuleModuleManager's type scan looks for, passing
 * the manager, product identifier and product name straight to the template base.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules 
{
    public abstract class RuleModuleLicensing<Your_RuleModule_Type> : RuleModuleTemplate<Your_RuleModule_Type>
    {
        public RuleModuleLicensing(RuleModuleManager RuleModuleManager, string product_identifier, string product_name)
            : base(RuleModuleManager, product_identifier, product_name)
        {
        }
    }
}
