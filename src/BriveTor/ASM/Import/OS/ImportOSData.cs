using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// What the pages of the OS import wizard hand on to each other.
    /// </summary>
    public class ImportOSData
    {
        /// <summary>
        /// The lists start empty rather than null, so wizard pages can add to them without checking
        /// first.
        /// </summary>
        public ImportOSData()
        {
            ProcessedTaskNames = new List<string>();
            NewOSRelationships = new List<DeprecatedMappingItem>();
            ModulesAffectedByOldRelationships = new List<ModuleOSDependancyItem>();
        }

        public ImportOSTargetInfo Info { get; set; }

        /// <summary>
        /// What the wizard has done, as the finish page lists it
        /// </summary>
        public List<string> ProcessedTaskNames { get; private set; }

        public List<DeprecatedMappingItem> NewOSRelationships { get; set; }

        public List<ModuleOSDependancyItem> ModulesAffectedByOldRelationships { get; set; }
    }
}
