/*
 * Static lookups that map OS names, module names, images and App-V versions onto each other,
 * reading the loaded images and the Default profile through PlatformFacade and the name tables in
 * Constants. A server OS name is first turned into its desktop counterpart by the XenUpgrade
 * OsHelper, and only then is its module name resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public static class OsHelper
    {
        /// <summary>
        /// Search images by the full name of the OS
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>

        static public List<OSImageItem> GetDefaultImagesForProduct(String productName)
        {
            // Wraps the single name in a one-item list so the matching rule lives only in
            // GetDefaultImagesForProducts.
            return GetDefaultImagesForProducts(new List<String> { productName });

        }

        static public List<OSImageItem> GetDefaultImagesForProducts(List<String> productNames)
        {
            var images = PlatformFacade.GetLoadedImages();
            // Matching is exact on OSProductName through List.Contains, so an empty name list, or
            // names that differ in case or spacing, give an empty result.
            var targets = images.Where(i => productNames.Contains(i.OSProductName));
            return targets.ToList();
        }

        public static DesktopMigrationOS GetDesktopMigrationOSByModuleName(string os)
        {
            // Reverse lookup: scans the enum-to-module table and returns the first key whose
            // module name equals os.
            foreach( var kv in Constants.DesktopMigrationOSToModule)
            {
                if(kv.Value == os)
                {
                    return kv.Key;
                }
            }
            // With no match the enum's default value is returned, which a caller cannot tell apart
            // from a real match on that value.
            return default(DesktopMigrationOS);
           
        }

        public static SolutionPlatformImage ConvertToDesktopGetDefaultImage(string os)
        {
                string moduleName = null;

            if (Constants.ServerOs.Contains(os))
            {
                moduleName = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(XenUpgrade.Common.OsHelper.ConvertServerToDesktop(os));
            }
            else
            {
                moduleName = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(os);
            }
          

            // Looks up the dependency of the profile module named Default for the resolved module;
            // when there is none the method returns null instead of throwing.
            var def = PlatformFacade.GetImageDependenciesforProfileModuleByName("Default", moduleName);
            if (def != null)
                return new SolutionPlatformImage
                {
                    ImageId = def.Image.Imageid,
                    OsFamilyName = def.Image.OSProductName
                };
            return null;
        }

        public static String GetImageNameByOsName(String osName)
        {
            // The indexer throws KeyNotFoundException for an OS name missing from
            // OsNameToImageName.
            return Constants.OsNameToImageName[osName];

        }


        public static String AppVVersionToString(AppVVersion appVVersion)
        {
            switch (appVVersion)
            {
                case AppVVersion.AppV42:
                    return "App-V 4.2";
                case AppVVersion.AppV45:
                    return "App-V 4.5";
                case AppVVersion.AppV46SP1:
                    return "App-V 4.6 SP1";
                case AppVVersion.AppV46SP2:
                    return "App-V 4.6 SP2";
                case AppVVersion.AppV5:
                    return "App-V 5.0";
                default:
                    // Versions without a display string fall back to the enum member name.
                    return appVVersion.ToString();
            }
        }
        
    
    }
}
