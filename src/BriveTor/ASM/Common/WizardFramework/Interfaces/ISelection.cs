/*
 * Exposes a single read-only Count and nothing else.
 */
namespace BriveTor.ASM.Common.WizardFramework.Interfaces
{
    public interface ISelection
    {
        int Count { get; }
    }
}
