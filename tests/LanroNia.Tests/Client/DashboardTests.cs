using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Dashboard;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The Dashboard's report summary counts, for a module, the applications its report rates red, amber and
    // green (the customised RAG); those the module hasn't analysed, or of a RAG off the scale, count apart.
    public class DashboardTests
    {
        static ReportAppRAGS Rag(int standard, int customised)
        {
            return new ReportAppRAGS { standard = standard, customised = customised };
        }

        [Fact]
        public void ReportSummaryCountsTheCustomisedRagAndTheApplicationsNotAnalysedApart()
        {
            // Counts follow the customised RAG. A standard NotAnalysed counts as not analysed
            // whatever its customised value, and -1 is off the scale, so two count apart.
            var counts = ReportRAGS.CountRags(new[]
            {
                Rag(ReportRAGS.Red, ReportRAGS.Amber), Rag(ReportRAGS.Red, ReportRAGS.Red), Rag(ReportRAGS.Green, ReportRAGS.Green),
                Rag(ReportRAGS.NotAnalysed, ReportRAGS.Green), Rag(ReportRAGS.Amber, -1)
            });

            Assert.Equal(1, counts[ReportRAGS.Red]);
            Assert.Equal(1, counts[ReportRAGS.Amber]);
            Assert.Equal(1, counts[ReportRAGS.Green]);
            Assert.Equal(2, counts[ReportRAGS.NotAnalysed]);
            // A null list gives zero counts.
            Assert.Equal(0, ReportRAGS.CountRags(null)[ReportRAGS.NotAnalysed]);
        }
    }
}
