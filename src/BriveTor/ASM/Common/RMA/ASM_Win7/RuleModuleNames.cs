/*
 * Holds the Win7 ruleset's module name as a constant equal to its own identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win7
{
    public class RuleModuleNames
    {
        public const string Win7Module = "Win7Module";
    }
}
