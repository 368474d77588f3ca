/*
 * Holds the Win8 module's name as a constant equal to its identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win8
{
    public class RuleModuleNames
    {
        public const string Win8Module = "Win8Module";
    }

}
