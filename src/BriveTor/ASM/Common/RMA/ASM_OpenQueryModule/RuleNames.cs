/*
 * Declares one rule identifier, STUB_001, whose value repeats its field name.
 */
namespace BriveTor.ASM.Common.RMA.ASM_OpenQueryModule
{
    public class RuleNames
    {

        public const string STUB_001 = "STUB_001";

    }
}
