using System;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// The OS image the import wizard imports: the snapshot MSI, the image's name and description, and the image it replaces, if any.
    /// </summary>
    public class ImportOSTargetInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Empty when an existing image is kept without a new snapshot; the import page then loads
        /// nothing.
        /// </summary>
        public string MsiPath { get; set; }

        /// <summary>
        /// Null for a new image; when set, the import overwrites it.
        /// </summary>
        public OSImageItem ExistingImage { get; set; }

        public Version Version { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// The id of the image once imported
        /// </summary>
        public int ImageId { get; set; }
    }
}
