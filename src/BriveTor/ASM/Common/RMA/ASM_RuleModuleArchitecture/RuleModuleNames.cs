/*
 * Holds rule module name constants; each string value matches its field name exactly.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModuleArchitecture
{
    public class RuleModuleNames
    {
        public const string RuleModule = "RuleModule";
        public const string RuleModuleLicensing = "RuleModuleLicensing";
        public const string RuleModuleTemplate = "RuleModuleTemplate";
    }
}
