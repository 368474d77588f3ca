/*
 * Declares the AIE rule group, which adds no behaviour and only hands its RuleModule to
 * RuleGroupPropertiesImplementation.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.AIE
{
    public class AIE : RuleGroupPropertiesImplementation
    {

        public AIE(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
