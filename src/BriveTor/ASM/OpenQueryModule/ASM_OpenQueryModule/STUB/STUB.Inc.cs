/*
 * Rule group for this module; it adds nothing to RuleGroupPropertiesImplementation and only
 * forwards the owning module to it.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ASM_OpenQueryModule.STUB
{
    public class STUB : RuleGroupPropertiesImplementation
    {
       
	    public STUB( RuleModule rule_module ) : base( rule_module )
        {
            
        }

    }
}
