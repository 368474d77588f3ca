using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using MSIGenerator;
using TaskManager;
using Xunit;

namespace LanroNia.Tests.Tools
{
    // The MSI Generator names a folder's product (and its manufacturer and version) from the folder's path, by the
    // mapping the user chose, before it makes the folder into an MSI.
    public class MSIGeneratorTests
    {
        /// <summary>
        /// Reaches the form's private fields and handlers.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void APickedFolderNamesItsProduct()
        {
            var generator = new Main();
            // The pattern is looked up under the mapping's display name, as the user picks it.
            string mapping = ((Dictionary<string, string>)typeof(Main).GetField("_mappings", Any).GetValue(generator))[@"...\Manufacture\Product\Version"];
            // The folder's last three segments give manufacturer, product and version: Contoso /
            // Contoso Paint / 2.0. The folder is never created.
            string folder = Path.Combine(Path.GetTempPath(), "Contoso", "Contoso Paint", "2.0");
            typeof(Main).GetMethod("AddFile", Any, null, new[] { typeof(string), typeof(string) }, null).Invoke(generator, new object[] { folder, mapping });

            ProcessingFile file = ((SortableBindingList<ProcessingFile>)typeof(Main).GetField("_files", Any).GetValue(generator))[0];
            Assert.Equal("Contoso Paint", file.ProductName);
            Assert.Equal("Contoso", file.ManufacturerName);
            Assert.Equal("2.0", file.ProductVersion);
        }

        [Fact]
        public void AFirstStartMakesItsMsisInTheDefaultFolders()
        {
            // A fresh data folder, so the default folders are made as on a first start.
            string data = Path.Combine(Path.GetTempPath(), "lanronia_msigen_" + Guid.NewGuid().ToString("N"));
            // Both variables are saved so that finally can restore them.
            string xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME"), localAppData = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data); // Mono's local application data, as Windows' %LOCALAPPDATA%
            try
            {
                var generator = new Main();
                MethodInfo addFile = typeof(Main).GetMethod("AddFile", Any, null, new[] { typeof(string), typeof(string) }, null);
                foreach (string product in new[] { "Paint", "Notes" })
                {
                    string folder = Path.Combine(data, "Sources", product);
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, product + ".exe"), product);
                    // The pattern takes the last path segment as the product: .../Sources/Paint
                    // gives "Paint".
                    addFile.Invoke(generator, new object[] { folder, @"(?<Product>[^\\/]+)$" });
                }
                foreach (ProcessingFile file in (SortableBindingList<ProcessingFile>)typeof(Main).GetField("_files", Any).GetValue(generator))
                    file.Selected = true;

                // The Start button's handler is invoked directly, with a null sender.
                typeof(Main).GetMethod("btnStart_Click", Any).Invoke(generator, new object[] { null, EventArgs.Empty });
                var broker = (GuiTaskBroker)typeof(Main).GetField("_tm", Any).GetValue(generator);
                // Polls once a second for up to 120 s; a batch still running at the end is caught
                // by the MSI count below.
                for (int waited = 0; broker.TasksRunning() && waited < 120; waited++) Thread.Sleep(1000);

                // Both MSIs land under the default folder AppTitude/MSIGenerator in local
                // application data.
                Assert.Equal(2, Directory.GetFiles(Path.Combine(data, "AppTitude", "MSIGenerator"), "*.msi", SearchOption.AllDirectories).Length);
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(data, "AppTitude", "MSIGenerator", "Logs"), "results_*.log"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdg);
                Environment.SetEnvironmentVariable("LOCALAPPDATA", localAppData);
                Directory.Delete(data, true);
            }
        }
    }
}
