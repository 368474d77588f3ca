using System;

namespace SFTExtractor
{
    /// <summary>
    /// Stand-in for the App-V 4 (SoftGrid) .sft package reader of the SFTExtractor assembly, which is not in the tree
    /// and whose binary format has no public description to write it from: a package is opened by path, and turning
    /// it into an MSI fails, saying so.
    /// </summary>
    public class SFT : IDisposable
    {
        private readonly string _path;

        public SFT(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Always throws NotSupportedException naming the package path, so a caller converting .sft
        /// packages must catch it and report the failure.
        /// </summary>
        public void ExtractToMsi(string msi_path)
        {
            throw new NotSupportedException("App-V 4 (.sft) packages can't be read here: " + _path);
        }

        public void Dispose()
        {
        }
    }
}
