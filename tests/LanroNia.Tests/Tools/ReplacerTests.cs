using System;
using System.IO;
using System.Text;
using Xunit;

namespace LanroNia.Tests.Tools
{
    // The replacer rewrites a file in place: each occurrence of the text is replaced, and with backup=on the original
    // is kept as file.bak (file.bak1, .bak2 ... when an older backup is there); with backup=off it is gone.
    public class ReplacerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanronia_replacer_" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public ReplacerTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "site.ini");
            // Two occurrences on two CRLF-ended lines.
            File.WriteAllText(_file, "Server=OLDHOST;Port=80\r\nBackup=OLDHOST\r\n");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private int Run(string backup)
        {
            // Each argument is a name=value pair.
            return GReplacer.Program.Main(new[] { "file=" + _file, "find=OLDHOST", "replace_with=newhost", "backup=" + backup, "format=ascii" });
        }

        [Fact]
        public void EachOccurrenceIsReplacedAndTheOriginalKept()
        {
            Assert.Equal(0, Run("on"));

            Assert.Equal(new[] { "Server=newhost;Port=80", "Backup=newhost" }, File.ReadAllLines(_file));
            // The backup keeps the original byte for byte, CRLF endings included.
            Assert.Equal("Server=OLDHOST;Port=80\r\nBackup=OLDHOST\r\n", File.ReadAllText(_file + ".bak"));
            // No temporary file is left beside the rewritten one.
            Assert.False(File.Exists(_file + ".tmp"));
        }

        [Fact]
        public void AnOlderBackupIsKeptAndWithBackupOffNoneIsMade()
        {
            // An existing .bak is kept, so this run's backup goes to .bak1.
            File.WriteAllText(_file + ".bak", "older");
            Assert.Equal(0, Run("on"));
            Assert.Equal("older", File.ReadAllText(_file + ".bak"));
            Assert.Contains("OLDHOST", File.ReadAllText(_file + ".bak1"));

            File.WriteAllText(_file, "OLDHOST");
            Assert.Equal(0, Run("off"));
            Assert.Equal("newhost", File.ReadAllText(_file).Trim());
            // With backup=off no .bak2 follows the .bak1.
            Assert.False(File.Exists(_file + ".bak2"));
        }

        [Fact]
        public void AFindOrReplaceValueMayHoldAnEqualsSign()
        {
            // Each argument is split at its first "=" only, so the value "Server=OLDHOST" stays
            // whole and only the Server line changes.
            Assert.Equal(0, GReplacer.Program.Main(new[] { "file=" + _file, "find=Server=OLDHOST", "replace_with=Server=newhost", "backup=off", "format=ascii" }));

            Assert.Equal(new[] { "Server=newhost;Port=80", "Backup=OLDHOST" }, File.ReadAllLines(_file));
        }

        [Fact]
        public void AUnicodeFileIsWrittenBackInUnicode()
        {
            // Written as UTF-16, to be read back in the same encoding.
            File.WriteAllText(_file, "Server=OLDHOST", Encoding.Unicode);

            Assert.Equal(0, GReplacer.Program.Main(new[] { "file=" + _file, "find=OLDHOST", "replace_with=newhost", "backup=off", "format=unicode" }));

            Assert.Equal("Server=newhost", File.ReadAllText(_file, Encoding.Unicode).Trim());
        }
    }
}
