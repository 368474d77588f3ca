using System.Drawing;

namespace TallaTo.Properties
{
    /// <summary>
    /// The import wizard pages' images; the art is missing, so they are blank placeholders of its size
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The "working" animation shown while a page connects (24x24)
        /// </summary>
        internal static Bitmap loading24
        {
            // Each get returns a new blank 24x24 bitmap, which the caller owns and disposes.
            get { return new Bitmap(24, 24); }
        }
    }
}
