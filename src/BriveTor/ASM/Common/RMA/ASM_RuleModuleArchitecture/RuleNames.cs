/*
 * Holds rule name constants whose values equal their field names.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModuleArchitecture
{
    public class RuleNames
    {
        public const string OQRule = "OQRule";
        public const string Rule = "Rule";
    }
}
