/*
 * Declares the CASRUNTIM rule group; its single constructor forwards the owning RuleModule to the
 * base and adds no behaviour.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    public class CASRUNTIM : RuleGroupPropertiesImplementation
    {

        public CASRUNTIM(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
