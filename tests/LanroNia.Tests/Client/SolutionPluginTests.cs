using System;
using System.IO;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The client's PluginDispatcher lists the solution templates of the DLLs beside LanroNia.exe through PluginManager,
    // which skips a DLL it can't load or whose template fails to start; the side menu then finds a template's report
    // by the data its report buttons carry.
    public class SolutionPluginTests
    {
        [Fact]
        public void TheXenSolutionsAreListedFromTheirDlls()
        {
            // A new folder for each run, so GetSolutions sees only the DLLs copied here.
            string folder = Path.Combine(Path.GetTempPath(), "solutions-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            foreach (string dll in new[] { "BriveTor.ASM.Solutions.XenUpgrade.Client.dll", "BriveTor.ASM.Solutions.XenMigration.Client.dll", "Stubs.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(folder, dll));
            }
            // A file named .dll that is not an assembly must be skipped without throwing, and adds
            // no template.
            File.WriteAllText(Path.Combine(folder, "broken.dll"), "not an assembly");

            // Ordered by name, since the order in which the folder's files are found is not fixed.
            var templates = PluginManager.GetSolutions(folder).OrderBy(t => t.Name).ToList();

            Assert.Equal(new[] { "XenDesktop 7 Adoption", "XenDesktop 7 Upgrade" }, templates.Select(t => t.Name));
            // Ids in the same name order: Adoption comes from XenMigration, Upgrade from
            // XenUpgrade.
            Assert.Equal(new[] { Constants.XenMigrationSolutionId, Constants.XenSolutionId }, templates.Select(t => t.Id));
            Assert.All(templates, t => Assert.NotNull(t.AnalysisDataPovider));

            var solution = new SolutionConfig { Identifier = "S1", SolutionTemplate = templates[1] };
            // templates[1] is the Upgrade template; it gives exactly one report for a solution.
            CoreReportData report = templates[1].GetReportsData(solution).Single();
            // Title and page are taken from the report itself, so the comparison checks only the
            // report type and the solution's identifier.
            Assert.True(report == new CoreReportData(ReportType.SolutionTemplateReport, "S1", report.ReportTitle, report.ReportPage));
        }
    }
}
