using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using Obrotro.SDK.BriveTor;
using TaskManager.Tasks;
using Xunit;

namespace LanroNia.Tests.Sdk
{
    // An import through the SDK first checks that the MSI extractor's helpers (bzip2.dll, MsiContentExtractor.dll,
    // MsiFileExtractor.exe, PeDotNumper.exe, PeDumper.exe) stand beside the task manager; then its tasks run and go to
    // the server, here one that does not answer, and the failed import says so in the SDK's own words.
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// A new folder per test instance, deleted with its contents in Dispose; xunit builds one
        /// instance per test.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "LanroNia.Tests." + Guid.NewGuid().ToString("N"));

        public ImportTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // The server as Server.Connect makes it after a login: the services' factory on the url, the login's token.
        static Obrotro.SDK.BriveTor.Server ServerAt(string url)
        {
            var factory = new BriveTor.ASM.Common.WebServices.Sdk.WebServiceFactory(url);
            // Server must have exactly one non-public instance constructor, taking the factory and
            // the user name; Single throws otherwise.
            var server = (Obrotro.SDK.BriveTor.Server)typeof(Obrotro.SDK.BriveTor.Server).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single().Invoke(new object[] { factory, "admin" });
            // The token is set directly, so no login call is made.
            typeof(Obrotro.SDK.BriveTor.Server).GetProperty("LogonToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server, "token-1");
            return server;
        }

        [Fact]
        public void AnImportFindsItsHelpersAndItsTasksGoToTheServer()
        {
            // The OS picks a free loopback port, which is released at once, so nothing answers
            // there and the import's server calls fail.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string msi = Path.Combine(_dir, "app.msi");
            // The file is not a real MSI; the failure must come from the server call before it is
            // read.
            File.WriteAllText(msi, "not read: the server is asked first");
            var details = new ImportSourceDetails(msi);

            // No synchronization context, as in a console program: xunit's own runs the posted status changes out of order.
            var config = new ApplicationImportConfiguration(_dir) { SynchronizationContext = null };
            using (Import import = ServerAt("http://127.0.0.1:" + port + "/").Application.Import(new[] { details }, config))
            {
                // False means the import did not finish within 60 s.
                Assert.True(import.WaitForCompletion(TimeSpan.FromSeconds(60)));
                Assert.Equal(RunningState.Failed, import.GetProcessingState(details).State);
                Assert.Contains("127.0.0.1:" + port, File.ReadAllText(import.GetLogFilePath(details)));
                var error = Assert.Throws<ServerTaskException>(() => import.GetApplication(details));
                Assert.StartsWith("The process failed.", error.Message);
            }
        }

        // An import of several MSIs configures the detail extractor file by file (BeginImport) in one task configuration;
        // the extractor then reads back the transforms of the file it works on.
        [Fact]
        public void EachFileOfAnImportKeepsItsTransforms()
        {
            var task_config_xml = new XmlDocument();
            var task_config_root = (XmlElement)task_config_xml.AppendChild(task_config_xml.CreateElement("TaskConfig"));
            // Builds the task configuration that both calls below write into.
            BriveTorLoadConfiguration.buildMSIXml(task_config_root, null, false, false);
            MethodInfo configure = typeof(Import).GetMethod("ConfigureMsiDetailExtractorTask", BindingFlags.NonPublic | BindingFlags.Static);
            configure.Invoke(null, new object[] { "first.msi", new[] { "first.mst" }, task_config_xml });
            // A second file in the same document must not overwrite the first file's transforms.
            configure.Invoke(null, new object[] { "second.msi", new[] { "second.mst" }, task_config_xml });

            var extractor_xml = new XmlDocument();
            // The extractor reads only its own element, copied into a document of its own.
            extractor_xml.LoadXml(task_config_xml.SelectSingleNode("//MsiDetailExtractorTask").OuterXml);
            // A nested type is named with '+' after its outer type.
            Type config = typeof(BriveTorLoadConfiguration).Assembly.GetType("TaskManager.Tasks.MsiDetailExtractorTask+Config");
            object first = Activator.CreateInstance(config, extractor_xml, "first.msi");

            var transforms = (Dictionary<string, List<string>>)config.GetField("MSITransforms").GetValue(first);
            Assert.Equal(new[] { "first.mst" }, transforms["first.msi"]);
        }
    }
}
