/*
 * Enumerates the three wizard buttons: Next, Previous and Finish.
 */
namespace BriveTor.ASM.EmbeddedWizard
{
    public enum WizardButtonType
    {
        Next,
        Previous,
        Finish
    }
}
