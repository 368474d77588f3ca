/*
 * Names the modes a configuration wizard can open in; RunWizard uses CreateSolution and
 * EditSolution.
 */
namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public enum ConfigurationWizardMode
    {
        CreateSolution,
        EditSolution,
        AddCurrentPlatform,
        EditCurrentPlatform,
        EditTargetPlatform
    }

}
