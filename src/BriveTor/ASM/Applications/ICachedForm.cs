/*
 * Declares a save contract with a needs-saving check, plus a three-value display mode.
 */
namespace BriveTor.ASM.Applications
{
    public interface ICachedForm
    {
        void Save();
        void CheckIfNeedSaving();
    }

    public enum DisplayMode
    {
        ApplicationsOnly,
        ApplicationsAndCollections,
        CollectionsOnly
    }
}
