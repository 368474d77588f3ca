using System;
using System.Data;
using System.Reflection;
using BriveTor.ASM.BusinessLogic;
using Xunit;

namespace LanroNia.Tests.MSI
{
    // The MSI load (Application.StoreTable) stores each Directory row with its target and its source path, both
    // worked out from the package's Directory table by DirectoryTableLookup.
    public class DirectoryTableLookupTests
    {
        [Fact]
        public void SourcePathFollowsTheSourceLayoutOfTheParents()
        {
            var table = new DataTable("Directory");
            table.Columns.Add("Directory", typeof(string));
            table.Columns.Add("Directory_Parent", typeof(string));
            table.Columns.Add("DefaultDir", typeof(string));
            table.Rows.Add("TARGETDIR", "", "SourceDir");
            table.Rows.Add("ProgramFilesFolder", "TARGETDIR", "PFiles");
            // DefaultDir is "target:source", and each side is "short|long". The source side's long
            // name, "Source App", is the one expected.
            table.Rows.Add("INSTALLDIR", "ProgramFilesFolder", "SAMPLE|Sample App:SRC|Source App");

            // The lookup type is not public, so it is built and called through reflection.
            Type lookup_type = typeof(Application).Assembly.GetType("BriveTor.ASM.BusinessLogic.MSI.DirectoryTableLookup");
            object lookup = Activator.CreateInstance(lookup_type, table, false);
            MethodInfo source_path = lookup_type.GetMethod("GetSourcePath", new[] { typeof(string) });

            // The expected path joins the source names of each parent with backslashes, from
            // TARGETDIR down.
            Assert.Equal(@"SourceDir\PFiles\Source App", source_path.Invoke(lookup, new object[] { "INSTALLDIR" }));
        }
    }
}
