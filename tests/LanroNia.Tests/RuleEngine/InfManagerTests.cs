using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using Xunit;

namespace LanroNia.Tests.RuleEngine
{
    // The driver rules read a package's .inf through InfManager: its sections, its strings and the files it copies.
    public class InfManagerTests
    {
        /// <summary>
        /// CRLF lines, a ';' comment line and a trailing "; SERVICE_KERNEL_DRIVER" after a value
        /// are all part of what the parser has to handle.
        /// </summary>
        const string Inf =
            "; sample driver\r\n" +
            "[Version]\r\n" +
            "Signature=\"$WINDOWS NT$\"\r\n" +
            "Class=Printer\r\n" +
            "CatalogFile=mydrv.cat\r\n" +
            "\r\n" +
            "[DefaultInstall]\r\n" +
            "CopyFiles=mydrv.CopyFiles\r\n" +
            "\r\n" +
            "[DefaultInstall.Services]\r\n" +
            "AddService = mydrv, 0x00000002, mydrv_Service_Inst\r\n" +
            "\r\n" +
            "[mydrv.CopyFiles]\r\n" +
            "mydrv.sys\r\n" +
            "mydrvui.dll\r\n" +
            "\r\n" +
            "[mydrv_Service_Inst]\r\n" +
            "DisplayName = %ServiceDesc%\r\n" +
            "ServiceType = 1 ; SERVICE_KERNEL_DRIVER\r\n" +
            "StartType = 3\r\n" +
            "\r\n" +
            "[SourceDisksFiles]\r\n" +
            "mydrv.sys = 1\r\n" +
            "\r\n" +
            "[Strings]\r\n" +
            "ServiceDesc = \"My Driver\"\r\n";

        /// <summary>
        /// Read always calls BuildInf before returning, so each test queries an inf that has been
        /// parsed.
        /// </summary>
        static InfManager Read()
        {
            var inf = new InfManager(Inf);
            inf.BuildInf();
            return inf;
        }

        [Fact]
        public void ReadsSectionsStringsAndCopiedFiles()
        {
            var inf = Read();
            Assert.True(inf.SectionExists("DefaultInstall"));
            // The signature is asked for without the quotes and '$' signs the file puts around it.
            Assert.True(inf.Signature("WINDOWS NT"));
            Assert.True(inf.SignedDriver());
            Assert.Equal("mydrv.cat", inf.GetCatalogFile());
            Assert.True(inf.ClassPrinterDrivers());

            var copied = new List<string>();
            // CopyFiles in [DefaultInstall] points to the mydrv.CopyFiles section, whose lines
            // come back in file order.
            inf.GetCopyFiles(ref copied);
            Assert.Equal(new[] { "mydrv.sys", "mydrvui.dll" }, copied);

            var source = new List<string>();
            inf.GetSourceDisksFiles(ref source);
            // Only the name before '=' is kept: "mydrv.sys = 1" gives "mydrv.sys".
            Assert.Equal(new[] { "mydrv.sys" }, source);
            Assert.True(inf.IsDriver());
        }

        // AddService names its install section after ", "; the service's type is its ServiceType, not its StartType.
        [Fact]
        public void FindsTheInstalledServiceAndItsType()
        {
            var inf = Read();
            Assert.True(inf.HasServices());
            var services = new List<string>();
            inf.GetServices(ref services);
            Assert.Equal(new[] { "mydrv_Service_Inst" }, services);

            // ServiceType 1 gives KERNEL_DRIVER and StartType 3 gives DEMANDSTART; the ';' comment
            // after the value is ignored.
            Assert.Equal(InfManager.INF_SERVICE_TYPE.KERNEL_DRIVER, inf.GetServiceType(services[0]));
            Assert.Equal(InfManager.INF_SERVICE_STARTTYPE.DEMANDSTART, inf.GetServiceStartType(services[0]));
            // %ServiceDesc% is replaced from [Strings] without its quotes and lower-cased: "My
            // Driver" becomes "my driver".
            Assert.Equal("my driver", inf.GetServiceDisplayName(services[0]));
        }
    }
}
