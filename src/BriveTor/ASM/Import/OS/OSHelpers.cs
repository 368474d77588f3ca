using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Import.OS
{
    public static class OSImageHelper
    {
        /// <summary>
        /// Every dependency item for a matched module is returned, so one module can yield several
        /// items.
        /// </summary>
        public static List<ModuleOSDependancyItem> GetModulesAffectedByRelationships(List<DeprecatedMappingItem> relationships)
        {
            var moduleStack = ModuleFacade.GetModuleOSDependancies();
            List<int> moduleIds = GetModuleAffectedByRelationshipsIds(relationships);

            // we need to sort modules affected by pre -> post relationship
            // at this point, a module will potentially appear twice - a mdi for pre and post image
            return moduleStack.Where(mdi => moduleIds.Contains(mdi.ModuleID)).ToList();
           
        }

        /// <summary>
        /// Gets a list of modules affected by an image by its ID
        /// </summary>
        public static List<ModuleOSDependancyItem> GetModulesForImageId(int imageId)
        {
            var moduleStack = ModuleFacade.GetModuleOSDependancies();
            return moduleStack.Where(m => m.ImageID == imageId).ToList();
        }

        public static bool IsServerOsImage(OSImageItem image)
        {
            // Case-insensitive substring test, so "Windows Server" and "SERVER core" both count.
            return image.OSProductName.IndexOf("server", StringComparison.OrdinalIgnoreCase) != -1;
        }

        public static OSImageItem GetOSImageItemById(int imageId)
        {
            var allOsImages = PlatformFacade.GetLoadedImages();
            // Returns null when no loaded image has this ID.
            return allOsImages.FirstOrDefault(i => i.Imageid == imageId);
        }

        private static List<int> GetModuleAffectedByRelationshipsIds(List<DeprecatedMappingItem> relationships)
        {
            var allConfigurationProfiles = PlatformFacade.GetImageConfigurationProfiles(false);
            List<int> affected = new List<int>();

            // With no profiles the result is empty, so no modules are reported as affected.
            if (allConfigurationProfiles == null || !allConfigurationProfiles.Any()) { return affected; }

            // all configuration profiles contain the same module image configurations
            foreach (var relationship in relationships)
            {
                foreach (var moduleConfiguration in allConfigurationProfiles[0].ModuleImageConfigurations)
                {
                    // Only configurations with a pre-image are considered, and both the pre and
                    // post image IDs must equal the relationship's; RuleModuleID must then hold a
                    // value.
                    if (moduleConfiguration.PreImage != null && moduleConfiguration.PreImage.Imageid == relationship.PreImageId 
                        && moduleConfiguration.Image.Imageid == relationship.PostImageId
                        && !affected.Contains(moduleConfiguration.RuleModuleID.Value)) // i'm paranoid
                    {
                        // The Contains check keeps each module ID once even when several
                        // relationships match it.
                        affected.Add(moduleConfiguration.RuleModuleID.Value);
                    }
                }
            }

            return affected;
        }
        
    }
}
