/*
 * Declares the CASNODE rule group as a RuleGroupPropertiesImplementation with no members beyond a
 * constructor that forwards the RuleModule.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASNODE
{
    public class CASNODE : RuleGroupPropertiesImplementation
    {

        public CASNODE(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
