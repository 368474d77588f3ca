/*
 * Declares an empty class for rule module names in this namespace.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModulesCommon
{
    public class RuleModuleNames
    {
    }
}
