/*
 * Declares one constant holding the module name text, equal to its identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_IEModule
{
    public class RuleModuleNames
    {
        public const string IEModule = "IEModule";
    }
}
