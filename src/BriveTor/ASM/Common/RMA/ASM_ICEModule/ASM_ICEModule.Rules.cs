/*
 * Holds two rule identifiers, two group identifiers and one module identifier as const strings,
 * each value spelled exactly like its field name.
 */
namespace BriveTor.ASM.Common.RMA.ASM_ICEModule
{
    public class RuleNames
    {
        public const string ICE_ERROR_001 = "ICE_ERROR_001";
        public const string ICE_WARNING_001 = "ICE_WARNING_001";
    }

    public class RuleGroupNames
    {
        public const string ERROR = "ERROR";
        public const string WARNING = "WARNING";
    }

    public class RuleModuleNames
    {
        public const string ICEModule = "ICEModule";
    }
} // End of namespace BriveTor.ASM.Common.RMA.ASM_ICEModule
