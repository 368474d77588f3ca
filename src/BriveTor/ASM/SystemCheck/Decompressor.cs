using System.IO;
using System.Reflection;
using BriveTor.ASM.Common;
using ICSharpCode.SharpZipLib.Tar;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Unpacks the installation data that the wizard ships: the scripts bundle (a gzipped tar
    /// embedded in this assembly) and the single gzipped files it holds
    /// </summary>
    public static class Decompressor
    {
        /// <summary>
        /// Extracts the embedded bundle (a .tar.gz named by its manifest resource name) into the folder
        /// </summary>
        public static void Decompress(string resourceName, string targetDir)
        {
            // The resource is looked up in the assembly that defines Decompressor, so the bundle
            // must be embedded in this assembly, not in the caller's.
            Assembly assembly = typeof(Decompressor).Assembly;
            using (Stream bundle = assembly.GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null for an unknown name instead of throwing,
                // so the name is checked here.
                if (bundle == null)
                {
                    throw new FileNotFoundException(string.Format("The installation data {0} is missing from {1}", resourceName, assembly.GetName().Name), resourceName);
                }
                using (MemoryStream tar = new MemoryStream())
                {
                    Compression.Decompress(bundle, tar);
                    // The tar reader starts at the current position, so the stream is rewound to
                    // the start of the decompressed data.
                    tar.Position = 0;
                    using (TarArchive archive = TarArchive.CreateInputTarArchive(tar, null))
                    {
                        archive.ExtractContents(targetDir);
                    }
                }
            }
        }

        /// <summary>
        /// Unzips the gzipped file of the folder into a file of the given name beside it
        /// </summary>
        public static void DecompressFile(string gzippedName, string fileName, string dir)
        {
            // Both names are resolved against dir, so the output lands beside the gzipped file.
            Compression.Decompress(Path.Combine(dir, gzippedName), Path.Combine(dir, fileName));
        }
    }
}
