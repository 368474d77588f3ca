/*
 * Compares and converts OS display names using the tables in Constants. CompareOSUsingModules
 * ranks two names by the weight of their rule modules, and when the two are of different kinds it
 * first moves the desktop name onto its server counterpart. AdoptPreOsToSamePostOsFamily uses the
 * same desktop-server pairs to restate a source OS in the kind of the target OS.
 */
using System;
using System.Linq;
using Strings = BriveTor.ASM.Solutions.Xen.Client.Common.Strings;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    public class OsHelper
    {
        /// <summary>
        /// Returns the weight difference, negative, zero or positive. Win7 against WinServer2k8R2
        /// takes the mixed branch: Win7 becomes WinServer2k8R2, so 3 minus 3 gives 0. WinXP against
        /// Win2k are both client, so 1 minus 0 gives 1.
        /// </summary>
        public static int CompareOSUsingModules(string first, string second)
        {
            if (Constants.ServerOs.Contains(first) && Constants.ServerOs.Contains(second)
                || (Constants.ClientOs.Contains(first) && Constants.ClientOs.Contains(second)))
            {
                return GetModuleWeight(GetModuleNameByOsName(first)) - GetModuleWeight(GetModuleNameByOsName(second));
            }

            // Mixed kinds: the desktop side goes through DesktopToServer, so a first name that is
            // not a server name is treated as desktop, and First throws if it has no pair.
            return Constants.ServerOs.Contains(first)
                ? GetModuleWeight(GetModuleNameByOsName(first)) - GetModuleWeight(GetModuleNameByOsName(ConvertDesktopToServer(second)))
                : GetModuleWeight(GetModuleNameByOsName(ConvertDesktopToServer(first))) - GetModuleWeight(GetModuleNameByOsName(second));
        }
        /// <summary>
        /// Null, empty or unknown module names weigh 0, ranking below every weighted module.
        /// </summary>
        public static int GetModuleWeight(string moduleName)
        {
            if (!String.IsNullOrEmpty(moduleName) && Constants.ModulesWeight.ContainsKey(moduleName))
            {
                return Constants.ModulesWeight[moduleName];
            }
            return 0;
        }

        /// <summary>
        /// Returns null for a name that no module lists, such as Win2k.
        /// </summary>
        public static string GetModuleNameByOsName(string osName)
        {
            foreach (var pair in Constants.ModuleNameToOsName)
            {
                if (pair.Value.Contains(osName))
                {
                    return pair.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the server name of the first matching pair; First throws
        /// InvalidOperationException when the name has no pair.
        /// </summary>
        public static string ConvertDesktopToServer(string desktop)
        {
            return Constants.DesktopToServer.First(d => d.Item1 == desktop).Item2;
        }

        // for pre desktop we need to adopt to post, this may be server <-> desktop, we don't do versions
        public static string AdoptPreOsToSamePostOsFamily(SolutionPlatform prePlatform, SolutionPlatform postPlatform, out bool isPostOsServer)
        {
            var isPreOsServer = Constants.ServerOs.Contains(prePlatform.Image.OsFamilyName);
            var isPreOsDesktop = Constants.ClientOs.Contains(prePlatform.Image.OsFamilyName);

            // isPostOsServer is assigned before either check can throw, and a name found in
            // neither list leaves both of its flags false.
            isPostOsServer = Constants.ServerOs.Contains(postPlatform.Image.OsFamilyName);
            var isPostOsDesktop = Constants.ClientOs.Contains(postPlatform.Image.OsFamilyName);

            if (isPreOsDesktop && isPreOsServer) // something is wrong
            {
                throw new Exception(string.Format(Strings.InvalidPreOsName, prePlatform.Image.OsFamilyName));
            }

            if (isPostOsDesktop && isPostOsServer) // something is wrong
            {
                throw new Exception(string.Format(Strings.InvalidPostOsName, postPlatform.Image.OsFamilyName));
            }

            // Example: a source of WinServer2k8R2SP1 with a desktop target gives Win7x64, the
            // desktop of the first pair naming that server.
            if (isPreOsServer && isPostOsDesktop)
            {
                return ConvertServerToDesktop(prePlatform.Image.OsFamilyName);
            }

            if (isPreOsDesktop && isPostOsServer)
            {
                return ConvertDesktopToServer(prePlatform.Image.OsFamilyName);
            }

            // in all other cases, families are same, e.g. Win8==Win8
            return prePlatform.Image.OsFamilyName;
        }

        public static string ConvertServerToDesktop(string server)
        {
            return Constants.DesktopToServer.First(d => d.Item2 == server).Item1;
        }
    }
}
