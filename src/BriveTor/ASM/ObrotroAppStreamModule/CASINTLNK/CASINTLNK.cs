/*
 * Declares the CASINTLNK rule group; all of its state and behaviour come from
 * RuleGroupPropertiesImplementation via the forwarded RuleModule.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASINTLNK
{
    public class CASINTLNK : RuleGroupPropertiesImplementation
    {

        public CASINTLNK(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
