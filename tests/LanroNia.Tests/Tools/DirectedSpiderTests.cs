using System;
using System.IO;
using System.Linq;
using System.Xml;
using BriveTor.ASM.Common;
using Registry = Microsoft.Win32.Registry;
using Microsoft.Win32;
using Xunit;

namespace LanroNia.Tests.Tools
{
    // DirectedSpider.exe as the client's web application import starts it: each url of --url is spidered into a folder
    // of --out holding its sitemap, and that folder is recorded under the url's hash, where the client looks for it.
    // Internet Explorer is a stand-in here, so each capture ends failed with the root page unvisited.
    public class DirectedSpiderTests : IDisposable
    {
        private const string Sessions = @"SOFTWARE\LowRegistry\BriveTor\lanroNiaWebCapture\Sessions";
        private readonly string _out = Path.Combine(Path.GetTempPath(), "lanronia_spider_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A unique host under .example, a reserved name that never resolves, so each run has its
        /// own registry value.
        /// </summary>
        private readonly string _url = "http://spider-test-" + Guid.NewGuid().ToString("N") + ".example/app";

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Sessions, true))
            {
                // The value is named by the MD5 hash of the url without its trailing slash; key?.
                // and the false flag keep a missing key or value from throwing.
                key?.DeleteValue(MD5Utility.GetHashString(_url), false);
            }
            if (Directory.Exists(_out)) Directory.Delete(_out, true);
        }

        [Fact]
        public void EachSitesCaptureFolderIsRecordedWithItsSitemap()
        {
            // The url is given with a trailing slash, yet it is recorded under the hash of the url
            // without it.
            int exitCode = DirectedSpider.Program.Main(new[] { "--start", "--auto-close", "--timeout", "60000", "--out", _out, "--url", _url + "/", "--depth", "2" });

            // 1, because the capture fails.
            Assert.Equal(1, exitCode);
            string folder;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Sessions))
            {
                folder = (string)key.GetValue(MD5Utility.GetHashString(_url));
            }
            // The capture folder is a direct child of --out.
            Assert.Equal(_out, Path.GetDirectoryName(folder));
            var sitemap = new XmlDocument();
            using (var file = File.OpenRead(Directory.GetFiles(folder, "*.sitemap", SearchOption.AllDirectories).Single()))
            {
                sitemap.Load(file);
            }
            var root = (XmlElement)sitemap.SelectSingleNode("/Sitemap/Page");
            Assert.Equal(_url, root.GetAttribute("Url"));
            Assert.Equal("Unvisited", root.GetAttribute("Result"));
            Assert.True(File.Exists(Path.Combine(_out, "DirectedSpider.log")));
        }

        [Fact]
        public void AFailedCaptureKeepsTheReasonItFailed()
        {
            // Console output is captured to read the reported reason, and restored in finally so
            // later tests write to the real console.
            var console = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                DirectedSpider.Program.Main(new[] { "--start", "--auto-close", "--out", _out, "--url", _url + "/", "--depth", "2" });
            }
            finally
            {
                Console.SetOut(stdout);
            }

            Assert.Contains(_url + "/: Failed - Error communicating with the browser", console.ToString());
        }

        [Fact]
        public void TheClientsArgumentsAreRead()
        {
            // The inclusion list and the urls are split on ";" and trimmed: " cdn.example;
            // img.example" gives "cdn.example" and "img.example".
            var settings = DirectedSpider.Program.ParseArguments(new[] { "--vdir", "--subdomains", "--manual", "--gui", "--domain-inclusion-list", " cdn.example; img.example",
                "--timeout", "30000", "--out", @"C:\Captures", "--url", "a.example;b.example/app", "--depth", "3", "--ed", "--cd", "2", "--ld", "15", "--p", "--ps", "500" });

            Assert.True(settings.restrictToLastVirtualDirectory && settings.includeSubdomains && settings.useManual && settings.useGui);
            // Switches that are not given stay false.
            Assert.False(settings.detectForms || settings.AutoStart || settings.mustGenerateMSI);
            Assert.Equal(new[] { "cdn.example", "img.example" }, settings.inclusionDomains);
            Assert.Equal(new[] { "a.example", "b.example/app" }, settings.urls);
            Assert.Equal(30000, settings.browserTimout);
            Assert.Equal(3, settings.depth);
            Assert.Equal(@"C:\Captures", settings.captureOutputDirectory);
            // --ed and --p set these; --cd 2, --ld 15 and --ps 500 give the three counts below.
            Assert.True(settings.AllowDuplicates && settings.DelayCapturing);
            Assert.Equal(2u, settings.DuplicatesCountForUrl);
            Assert.Equal(15u, settings.DuplicatesDifference);
            Assert.Equal(500u, settings.CaptureDelaySize);
        }
    }
}
