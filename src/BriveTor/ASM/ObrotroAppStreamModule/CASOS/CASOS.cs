/*
 * Declares the CASOS rule group; it relies entirely on RuleGroupPropertiesImplementation,
 * receiving only the owning RuleModule through its constructor.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASOS
{
    public class CASOS : RuleGroupPropertiesImplementation
    {

        public CASOS(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
