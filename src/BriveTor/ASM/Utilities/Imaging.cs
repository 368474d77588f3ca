/*
 * Turns a byte array into an Image by reading it through a MemoryStream, returning null when the
 * array is null.
 */
using System.Drawing;
using System.IO;

namespace BriveTor.ASM.Utilities
{
    internal class Imaging
    {
        public static Image GetImageFromBytes(byte[] image)
        {
            Image retImage = null;
            if (image != null)
            {
                // Image.FromStream needs its stream to stay open for as long as the returned image
                // is used.
                MemoryStream m = new MemoryStream(image);
                {
                    retImage = Image.FromStream(m);
                }
            }

            return retImage;
        }

    }
}
