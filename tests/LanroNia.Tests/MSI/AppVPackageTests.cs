using System;
using System.IO;
using AppVPackage;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace LanroNia.Tests.MSI
{
    // 063's App-V to MSI conversion (AppxPackageToMSI.CreateMSI) extracts the package's files into its output folder and
    // reads the package's Registry.dat through offreg.dll (its stand-in over hivex) to add the registry values to the MSI.
    public class AppVPackageTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanronia_appv_" + Guid.NewGuid().ToString("N"));

        public AppVPackageTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void AFileExtractedOverALongerOneKeepsOnlyItsOwnBytes()
        {
            string package = Path.Combine(_dir, "package"), output = Path.Combine(_dir, "output");
            Directory.CreateDirectory(package);
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(package, "readme.txt"), "new");
            File.WriteAllText(Path.Combine(output, "readme.txt"), "an older and longer readme");
            new FastZip().CreateZip(Path.Combine(_dir, "package.appv"), package, false, null);

            new AppVFileExtractor().ExtractFiles(Path.Combine(_dir, "package.appv"), output);

            Assert.Equal("new", File.ReadAllText(Path.Combine(output, "readme.txt")));
        }
    }
}
