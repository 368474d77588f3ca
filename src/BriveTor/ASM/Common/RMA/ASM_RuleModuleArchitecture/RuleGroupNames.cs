/*
 * Holds rule group name constants, each equal to its identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModuleArchitecture
{
    public class RuleGroupNames
    {
        public const string OQRuleGroup = "OQRuleGroup";
        public const string RuleGroup = "RuleGroup";
    }
}
