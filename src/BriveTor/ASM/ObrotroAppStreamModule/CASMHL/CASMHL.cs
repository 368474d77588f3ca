/*
 * Declares the CASMHL rule group; its constructor forwards the RuleModule to
 * RuleGroupPropertiesImplementation and adds nothing else.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    public class CASMHL : RuleGroupPropertiesImplementation
    {

        public CASMHL(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
