/*
 * Delegate type for handlers receiving UpdateInstallationModeEventArgs with the sender.
 */
namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    public delegate void UpdateInstallationModeEventHandler(object sender, UpdateInstallationModeEventArgs e);
}
