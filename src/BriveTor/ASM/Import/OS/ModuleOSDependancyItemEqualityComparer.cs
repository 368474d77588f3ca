using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Counts a module once however many of its image dependencies (pre and post image) are affected.
    /// </summary>
    public class ModuleOSDependancyItemEqualityComparer : IEqualityComparer<ModuleOSDependancyItem>
    {
        /// <summary>
        /// Only ModuleID counts, so Union keeps one item per module. Neither argument may be null.
        /// </summary>
        public bool Equals(ModuleOSDependancyItem x, ModuleOSDependancyItem y)
        {
            return x.ModuleID == y.ModuleID;
        }

        public int GetHashCode(ModuleOSDependancyItem obj)
        {
            return obj.ModuleID.GetHashCode();
        }
    }
}
