using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Export;
using Xunit;

namespace LanroNia.Tests.Client
{
    // Tools > Report Export: the levels and formats ticked on the wizard's page are what the export runs over
    // (BatchExportGlobalData, the older pages' ReportExtractorPassdata).
    public class BatchExportWizardTests
    {
        static void Tick(Control page, string name, bool ticked)
        {
            ((CheckBox)page.Controls.Find(name, true)[0]).Checked = ticked;
        }

        [Fact]
        public void TickedLevelsAndFormatsBecomeTheExportsData()
        {
            // The page adds the ticked levels to this list, so the list must exist first.
            var data = new BatchExportGlobalData { ReportLevels = new List<ReportType>() };
            using (var page = new BatchExportLevelsSelectionPage())
            {
                ((WizardPageBase)page).Data = data;
                page.Activate();
                // Everything is unticked first, so the test starts from nothing whatever Activate
                // ticked.
                foreach (string level in new[] { "chkOverview", "chkApplicationIssues", "chkApplicationAction", "chkRemIssues", "chkRemActions" })
                    Tick(page, level, false);
                foreach (string format in new[] { "chkFormatMHT", "chkFormatExcel", "chkFormatPDF" })
                    Tick(page, format, false);

                Tick(page, "chkOverview", true);
                Tick(page, "chkRemIssues", true);
                Tick(page, "chkFormatPDF", true);
                Tick(page, "chkFormatExcel", true);
                // Ticking Excel and then unticking it leaves PDF as the format.
                Tick(page, "chkFormatExcel", false);

                Assert.Equal(new List<ReportType> { ReportType.OverviewSummary, ReportType.RemediationIssues }, data.ReportLevels);
                Assert.Equal(ExportType.Pdf, data.Format);
                // With a level and a format ticked, the page lets the wizard move on.
                Assert.True(page.OnNext());
            }
        }
    }
}
