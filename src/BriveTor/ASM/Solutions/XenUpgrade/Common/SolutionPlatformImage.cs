using System;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// The OS image a platform is assessed against: the loaded image's id and its OS family name.
    /// </summary>
    [Serializable]
    public class SolutionPlatformImage
    {
        /// <summary>
        /// The loaded image's id; 0 until it is set.
        /// </summary>
        public int ImageId { get; set; }

        /// <summary>
        /// Matched as an exact string against the OS lists in Constants.
        /// </summary>
        public string OsFamilyName { get; set; }
    }
}
