/*
 * Names the paths a configuration wizard can follow, from the normal flow to single-platform
 * edits.
 */
namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public enum WizardFlowType { Normal, AddCurrentPlatform, EditCurrentPlatform, EditTargetPlatform, EditCurrentPlatformOnly,EditTargetPlatformOnly }
}
