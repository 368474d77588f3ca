/*
 * Callback that reports progress as an integer percentage done.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public delegate void Progress(int percent_done);
}
