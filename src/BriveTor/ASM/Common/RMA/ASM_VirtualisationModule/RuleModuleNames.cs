/*
 * Holds the virtualisation ruleset's module name as a constant equal to its own identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_VirtualisationModule
{
    public class RuleModuleNames
    {
        public const string VirtualisationRuleModule = "VirtualisationRuleModule";
    }
}
