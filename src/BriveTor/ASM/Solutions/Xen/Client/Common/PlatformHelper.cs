using System.Linq;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public static class PlatformHelper
    {
        /// <summary>
        /// The desktop OS a current platform's applications run on when the target platform hosts desktops: the
        /// platform's own desktop family (a server's desktop equivalent) if the target hosts it, else the next one up
        /// that it hosts; null when the target hosts no desktops, or none as recent as the platform's.
        /// </summary>
        /// <param name="xpToWin7">Set when a Windows XP platform moves up to a later desktop.</param>
        public static string DesktopMigrationOS(SolutionPlatform platform, SolutionPlatform targetPlatform, ref bool xpToWin7)
        {
            // Without the desktop-hosted model no migration OS applies, and xpToWin7 is left
            // untouched.
            if (!targetPlatform.UseDesktopHostedModel)
            {
                return null;
            }

            var os = platform.Image.OsFamilyName;
            if (Constants.ServerOs.Contains(os))
            {
                os = XenUpgrade.Common.OsHelper.ConvertServerToDesktop(os);
            }

            var module = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(os);
            var weight = XenUpgrade.Common.OsHelper.GetModuleWeight(module);

            // The hosted OS set is a flag mask. Candidates are taken in ascending key order, and
            // the first whose module weight is at least the platform's wins.
            var hosted = Constants.DesktopMigrationOSToModule
                .Where(m => (targetPlatform.DesktopHostedOperatingSystems & m.Key) == m.Key)
                .OrderBy(m => m.Key)
                .Select(m => m.Value)
                .FirstOrDefault(m => XenUpgrade.Common.OsHelper.GetModuleWeight(m) >= weight);

            if (hosted == null)
            {
                return null;
            }

            // Only ever set to true here, so the caller must initialise it.
            if (module == Constants.WinXpModule && hosted != module)
            {
                xpToWin7 = true;
            }

            // A module can map to several OS names; the first one is returned.
            return Constants.ModuleNameToOsName[hosted].First();
        }
    }
}
