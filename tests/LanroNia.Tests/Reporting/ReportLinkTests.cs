using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using Xunit;

namespace LanroNia.Tests.Reporting
{
    // The side menu's report links (Estate View of a module) and the overview summary the report viewer calls its
    // ACTION_REPORT open the report pages ReportHelper knows.
    public class ReportLinkTests
    {
        [Fact]
        public void MenuAndViewerReportNamesOpenTheirReportPages()
        {
            string estate = ReportHelper.BuildReportRequest(new CoreReportData(ReportType.Overview, "win7"), "token");
            string overview = ReportHelper.BuildReportRequest(new CoreReportData(ReportType.ACTION_REPORT, "overview_summary"), "token");

            Assert.StartsWith("Reporting/EstateViewReport.aspx?", estate);
            Assert.Contains("FRMKEY_RESOLUTION=quick_start", estate);
            Assert.StartsWith("Reporting/OverViewSummary.aspx?", overview);
        }
    }
}
