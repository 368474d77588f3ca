using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AppVPackage;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace LanroNia.Tests.MSI
{
    // The App-V to MSI conversion (AppxPackageToMSI.CreateMSI) extracts the package's files into its output folder and
    // reads the package's Registry.dat through offreg.dll (its stand-in over hivex) to add the registry values to the MSI.
    public class AppVPackageTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, removed in
        /// Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanronia_appv_" + Guid.NewGuid().ToString("N"));

        public AppVPackageTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Writes consecutive 4-byte words in BitConverter's byte order, starting at the given
        /// offset.
        /// </summary>
        private static void Put(byte[] hive, int at, params uint[] words)
        {
            foreach (uint word in words)
            {
                BitConverter.GetBytes(word).CopyTo(hive, at);
                at += 4;
            }
        }

        [Fact]
        public void AFileExtractedOverALongerOneKeepsOnlyItsOwnBytes()
        {
            string package = Path.Combine(_dir, "package"), output = Path.Combine(_dir, "output");
            Directory.CreateDirectory(package);
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(package, "readme.txt"), "new");
            // The old file is longer than the new one, so any of its bytes left after extraction
            // would show as a tail after "new".
            File.WriteAllText(Path.Combine(output, "readme.txt"), "an older and longer readme");
            // The folder is packed as a zip, not recursively and with no file filter.
            new FastZip().CreateZip(Path.Combine(_dir, "package.appv"), package, false, null);

            new AppVFileExtractor().ExtractFiles(Path.Combine(_dir, "package.appv"), output);

            Assert.Equal("new", File.ReadAllText(Path.Combine(output, "readme.txt")));
        }

        [Fact]
        public void AValueOfMoreThan255BytesIsRead()
        {
            // a hive whose root key "R" holds one REG_BINARY value "Big" of 300 bytes
            var hive = new byte[0x2000];
            Encoding.ASCII.GetBytes("regf").CopyTo(hive, 0);
            Put(hive, 0x4, 1, 1, 0, 0, 1, 3, 0, 1, 0x20, 0x1000, 1);
            // The header checksum is the XOR of the 127 four-byte words before 0x1FC, and it is
            // stored at 0x1FC.
            uint checksum = 0;
            for (int i = 0; i < 0x1FC; i += 4)
                checksum ^= BitConverter.ToUInt32(hive, i);
            Put(hive, 0x1FC, checksum);
            Encoding.ASCII.GetBytes("hbin").CopyTo(hive, 0x1000);
            Put(hive, 0x1004, 0, 0x1000);
            Put(hive, 0x1020, unchecked((uint)-88), 0x2C6B6E);
            Put(hive, 0x1040, 0xFFFFFFFF, 0, 1, 0x78);
            Put(hive, 0x106C, 1, 'R');
            Put(hive, 0x1078, unchecked((uint)-8), 0x80);
            Put(hive, 0x1080, unchecked((uint)-32), 0x36B76, 300, 0xA0, 3, 1);
            Encoding.ASCII.GetBytes("Big").CopyTo(hive, 0x1098);
            Put(hive, 0x10A0, unchecked((uint)-304));
            Put(hive, 0x11D0, 0x1000 - 0x1D0);
            string registry = Path.Combine(_dir, "Registry.dat");
            File.WriteAllBytes(registry, hive);

            List<RegistryValue> values;
            List<string> keys;
            new OfflineRegistryHelper().GetRegistryKeysAndValues(registry, out values, out keys);

            Assert.NotNull(values);
            RegistryValue big = Assert.Single(values);
            Assert.Equal("Big", big.Name);
            Assert.Equal(300, big.Data.Length);
        }
    }
}
