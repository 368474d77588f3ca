/*
 * Holds the single module name constant, whose value equals its identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_InteroperabilityModule
{
    public class RuleModuleNames
   {
       public const string InteroperabilityRuleModule = "InteroperabilityRuleModule";
   }
}
