using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using Xunit;

namespace LanroNia.Tests.RuleEngine
{
    // A rule fills one microcell per finding and adds it to the application's cell; the report stores
    // the cell's RAG and typed values and its microcells' values, which must be characters XML can carry.
    public class ReportCellTests
    {
        static Microcell NewMicrocell()
        {
            var fields = new CellFields();
            fields.Add("filename");
            fields.Add("version_number");
            return new Microcell(fields);
        }

        [Fact]
        public void CellKeepsEachMicrocellAsItWasAdded()
        {
            var cell = new Cell(new CellFields { { "count", ValueTypeEnum.Int32 } });
            cell.RAG = RAG.Red;
            cell["count"] = 2;

            var micro = NewMicrocell();
            micro["filename"] = "a.dll";
            micro["version_number"] = "1.0";
            cell.Add(micro);
            micro["filename"] = "b.dll";
            cell.Add(micro);

            Assert.Equal(new[] { "a.dll", "b.dll" }, cell.Microcells.Select(m => (string)m["filename"]));
            foreach (ValueTypeDatum datum in cell.Microcells[0])
                Assert.Equal(datum.value == "version_number" ? ValueTypeEnum.Version : ValueTypeEnum.String, datum.type);
            foreach (ValueTypeDatum datum in cell)
                Assert.Equal(ValueTypeEnum.Int32, datum.type);

            cell.Recycle();
            Assert.Equal(0, cell.MicrocellCount);
            Assert.Equal(RAG.None, cell.RAG);
        }

        // Characters XML cannot carry are dropped from a microcell's text; the text around them stays.
        [Fact]
        public void MicrocellTextKeepsOnlyWhatXmlCarries()
        {
            var micro = NewMicrocell();

            micro["filename"] = "a\u0001b\uD83D\uDE00c";
            Assert.Equal("ab\uD83D\uDE00c", micro["filename"]);

            micro["filename"] = "a\uD800b";
            Assert.Equal("ab", micro["filename"]);
        }
    }
}
