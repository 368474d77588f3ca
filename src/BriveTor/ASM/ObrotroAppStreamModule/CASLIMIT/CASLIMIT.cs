/*
 * Declares the CASLIMIT rule group, whose only code is a constructor handing the owning RuleModule
 * to its base class.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASLIMIT
{ 
    public class CASLIMIT : RuleGroupPropertiesImplementation
    {

        public CASLIMIT(RuleModule rule_module)
            : base(rule_module)
        {


        }

    }
}
