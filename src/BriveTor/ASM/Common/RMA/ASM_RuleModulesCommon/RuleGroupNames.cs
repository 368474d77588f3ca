/*
 * Holds one rule group name constant whose value matches its name.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModulesCommon
{
    public class RuleGroupNames
    {
        public const string RuleGroupPropertiesImplementation = "RuleGroupPropertiesImplementation";
    }
}
