using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using BriveTor.ASM.BusinessLogic;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // An imported OS snapshot is parsed into the file, registry and protected-root tables the loader
    // bulk copies; a protected key below a protected key adds no second protected root.
    public class OSSnapshotParserTests
    {
        [Fact]
        public void SnapshotBecomesFileRegistryAndProtectedRootRows()
        {
            // notepad.exe has no version attribute, so its row's version is the empty string.
            string xml =
                "<os-snapshot major-ver='6' minor-ver='1' build-num='7601' csd-ver='Service Pack 1' product-type='1' product-name='Windows 7'>" +
                "<directory path='C:\\Windows\\System32'>" +
                "<file name='kernel32.dll' size='1024' version='6.1.7601.0' md5='ab' protected='1'/>" +
                "<file name='notepad.exe'/>" +
                "</directory>" +
                "<reg-root name='HKLM'>" +
                "<key path='Software\\Microsoft' protected='1'><val name='a' data='1'/></key>" +
                "<key path='Software\\Microsoft\\Windows' protected='1' access-denied='1'><val name='b'/></key>" +
                "<key path='Software\\Vendor'><val name='c' data='x'/></key>" +
                "</reg-root>" +
                "</os-snapshot>";
            var parser = new OSSnapshotParser("", new MemoryStream(Encoding.UTF8.GetBytes(xml)), true);

            // Perform has the DoWork handler's shape and runs synchronously here, with no sender.
            parser.Perform(null, new DoWorkEventArgs(null));

            Assert.Equal(new int?[] { 6, 1, 7601, 1 }, new[] { parser.MajorVer, parser.MinorVer, parser.BuildNum, parser.ProductType });
            Assert.Equal("Service Pack 1", parser.CsdVersion);
            Assert.Equal(2, parser.OSDirFile.Rows.Count);
            // A file's parent is the parent of the directory it was listed in, not the directory
            // itself.
            Assert.Equal("C:\\Windows", parser.OSDirFile.Rows[0]["parent"]);
            Assert.Equal(true, parser.OSDirFile.Rows[0]["is_protected"]);
            Assert.Equal("", parser.OSDirFile.Rows[1]["version"]);
            Assert.Equal(3, parser.OSRootKeyValue.Rows.Count);
            // A value's expanded path is root, key path, a double backslash, then the value name.
            Assert.Equal("HKLM\\Software\\Microsoft\\Windows\\\\b", parser.OSRootKeyValue.Rows[1]["expanded_path"]);
            Assert.Equal(true, parser.OSRootKeyValue.Rows[1]["is_access_denied"]);
            // Software\Microsoft\Windows lies below the protected Software\Microsoft, and
            // Software\Vendor is not protected, so there is one root.
            var roots = parser.OsProtectedRoot.Rows.Cast<System.Data.DataRow>().Select(r => r["root"] + "|" + r["path"]).ToArray();
            Assert.Equal(new[] { "HKLM|Software\\Microsoft" }, roots);
            // The only fixed drive the directories name is C:\.
            Assert.Equal(new[] { "C:\\" }, parser.GenerateFixedDrivesTable().Rows.Cast<System.Data.DataRow>().Select(r => (string)r["root"]));
        }
    }
}
