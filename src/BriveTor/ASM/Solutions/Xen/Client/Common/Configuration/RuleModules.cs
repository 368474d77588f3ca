/*
 * Names the rule modules whose licensing is checked, such as WinServer2012 and x64.
 */
namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public enum RuleModule {WinXP, Win7, Win8, AppV, WinServer2012, x64, XenApp, XenMigration, XenUpgrade, XenAppAdoption};
}
