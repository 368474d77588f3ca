/*
 * Declares a single group identifier, STUB, whose value matches its name.
 */
namespace BriveTor.ASM.Common.RMA.ASM_OpenQueryModule
{
    public class RuleGroupNames
    {
        public const string STUB = "STUB";
    }
}
