/*
 * Declares the CASFTA rule group; it adds no members and only passes its RuleModule to the base.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASFTA
{
    public class CASFTA : RuleGroupPropertiesImplementation
    {

        public CASFTA(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
