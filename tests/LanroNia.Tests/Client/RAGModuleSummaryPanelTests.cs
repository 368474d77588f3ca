using System.Reflection;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The App Complexity module selection shows a module's RAG summary of the selected applications: the count and the
    // per cent of all of them rated red, amber and green, and apart those the module hasn't rated (undefined).
    public class RAGModuleSummaryPanelTests
    {
        static ReportAppRAGS Rag(int standard, int customised)
        {
            return new ReportAppRAGS { standard = standard, customised = customised };
        }

        [Fact]
        public void SummaryCountsTheApplicationsNotRatedInTheTotalAndAsUndefined()
        {
            using (var panel = new RAGModuleSummaryPanel())
            {
                // ModuleInfo is non-public, so it is set by reflection; RefreshCellValues needs a
                // module to rate the applications against.
                typeof(RAGModuleSummaryPanel).GetProperty("ModuleInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(panel, new ModuleInfoPanel.RuleModuleRagInfo { Module = new RuleModule { Identifier = "Win7Module" } });

                // Four applications: one of the two rated ones counts red (1 of 4 = 25%), and the
                // two Rag(99, 99) count as undefined (2 of 4 = 50%) yet still count in the total
                // of 4.
                panel.RefreshCellValues(new[] { Rag(10, 10), Rag(0, 0), Rag(99, 99), Rag(99, 99) });

                Assert.Equal("4", panel.TotalAppCount);
                Assert.Equal("1", panel.RedAppCount);
                Assert.Equal(25.0m, decimal.Parse(panel.RedAppPercent.TrimEnd('%')));
                Assert.Equal(50.0m, decimal.Parse(panel.StandardUndefPercent.TrimEnd('%')));
            }
        }
    }
}
