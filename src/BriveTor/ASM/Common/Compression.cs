using System;
using System.IO;
using System.IO.Compression;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Gzips the data that clients upload; unzips what they upload and license servers export.
    /// </summary>
    public static class Compression
    {
        public static void UnGzipBytes(byte[] gzipped, out byte[] data, out int length)
        {
            // The cast holds because UnGzipBytesToStream always returns a MemoryStream.
            using (MemoryStream unzipped = (MemoryStream)UnGzipBytesToStream(gzipped))
            {
                data = unzipped.ToArray();
                length = data.Length;
            }
        }

        /// <summary>
        /// The caller owns and disposes the returned stream.
        /// </summary>
        public static Stream UnGzipBytesToStream(byte[] gzipped)
        {
            MemoryStream unzipped = new MemoryStream();
            using (GZipStream zip = new GZipStream(new MemoryStream(gzipped), CompressionMode.Decompress))
            {
                zip.CopyTo(unzipped);
            }
            // Rewound so the caller reads from the start.
            unzipped.Position = 0;
            return unzipped;
        }

        public static void Compress(Stream input, Stream gzipped)
        {
            // leaveOpen keeps gzipped open. The gzip footer is written when zip is disposed, so
            // gzipped is complete only after this returns.
            using (GZipStream zip = new GZipStream(gzipped, CompressionMode.Compress, true))
            {
                input.CopyTo(zip);
            }
        }

        public static void Decompress(Stream gzipped, Stream output)
        {
            // leaveOpen keeps the caller's gzipped stream open.
            using (GZipStream zip = new GZipStream(gzipped, CompressionMode.Decompress, true))
            {
                zip.CopyTo(output);
            }
        }

        public static void Decompress(string gzipped_path, string output_path)
        {
            using (FileStream gzipped = File.OpenRead(gzipped_path))
            using (FileStream output = File.Create(output_path))
            {
                Decompress(gzipped, output);
            }
        }
    }
}
