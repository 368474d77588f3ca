/*
 * Declares the CASPLGN rule group, which only passes its RuleModule to
 * RuleGroupPropertiesImplementation.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASPLGN
{
    public class CASPLGN : RuleGroupPropertiesImplementation
    {

        public CASPLGN(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
