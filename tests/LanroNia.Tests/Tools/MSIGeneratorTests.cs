using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MSIGenerator;
using Xunit;

namespace LanroNia.Tests.Tools
{
    // The MSI Generator names a folder's product (and its manufacturer and version) from the folder's path, by the
    // mapping the user chose, before it makes the folder into an MSI.
    public class MSIGeneratorTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void APickedFolderNamesItsProduct()
        {
            var generator = new Main();
            string mapping = ((Dictionary<string, string>)typeof(Main).GetField("_mappings", Any).GetValue(generator))[@"...\Manufacture\Product\Version"];
            string folder = Path.Combine(Path.GetTempPath(), "Contoso", "Contoso Paint", "2.0");
            typeof(Main).GetMethod("AddFile", Any, null, new[] { typeof(string), typeof(string) }, null).Invoke(generator, new object[] { folder, mapping });

            ProcessingFile file = ((SortableBindingList<ProcessingFile>)typeof(Main).GetField("_files", Any).GetValue(generator))[0];
            Assert.Equal("Contoso Paint", file.ProductName);
            Assert.Equal("Contoso", file.ManufacturerName);
            Assert.Equal("2.0", file.ProductVersion);
        }
    }
}
