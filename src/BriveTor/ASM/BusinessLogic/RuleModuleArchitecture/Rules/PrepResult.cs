/*
 * Result of a preparation step, holding a single allapplicationsfiltered flag.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public struct PrepResult
    {
        public bool allapplicationsfiltered;
    }
}
