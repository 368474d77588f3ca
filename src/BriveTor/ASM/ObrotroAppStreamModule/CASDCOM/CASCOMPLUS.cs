/*
 * Declares the CASDCOM rule group as a bare RuleGroupPropertiesImplementation whose constructor
 * only forwards the given RuleModule.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASDCOM
{
    public class CASDCOM : RuleGroupPropertiesImplementation
    {

        public CASDCOM(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
