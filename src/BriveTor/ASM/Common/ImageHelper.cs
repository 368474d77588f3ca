using System.Drawing;
using System.Drawing.Drawing2D;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Image helpers of the client's trees and lists
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// A copy of the image drawn at the size given
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            // The caller owns the returned bitmap and must dispose it. A zero or negative size
            // makes the Bitmap constructor throw.
            Bitmap resized = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // The image is stretched to fill the full size, so its aspect ratio is not kept.
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return resized;
        }
    }
}
