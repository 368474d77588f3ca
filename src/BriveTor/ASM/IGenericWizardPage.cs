/*
 * Declares a single Save method for generic wizard pages.
 */
namespace BriveTor.ASM
{
    public interface IGenericWizardPage
    {
        void Save();
    }
}
