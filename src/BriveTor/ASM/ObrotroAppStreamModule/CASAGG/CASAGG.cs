/*
 * Declares the CASAGG rule group; its constructor passes the owning RuleModule to the base class
 * and does nothing else.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    public class CASAGG : RuleGroupPropertiesImplementation
    {

        public CASAGG(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
