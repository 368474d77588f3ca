/*
 * Delegate type for handlers receiving UpdateSidePanelEventArgs with the sender.
 */
namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    public delegate void UpdateSidePanelEventHandler(object sender, UpdateSidePanelEventArgs e);
}
