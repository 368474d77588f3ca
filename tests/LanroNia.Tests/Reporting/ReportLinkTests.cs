using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using BriveTor.ASM;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Export;
using LanroNia.Tests.RuleEngine;
using LanroNia.Tests.Server;
using MSXML2;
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
            // An Overview request for "win7" is the menu's Estate View link; it must open at the
            // quick_start resolution.
            string estate = ReportHelper.BuildReportRequest(new CoreReportData(ReportType.Overview, "win7"), "token");
            string overview = ReportHelper.BuildReportRequest(new CoreReportData(ReportType.ACTION_REPORT, "overview_summary"), "token");

            Assert.StartsWith("Reporting/EstateViewReport.aspx?", estate);
            Assert.Contains("FRMKEY_RESOLUTION=quick_start", estate);
            Assert.StartsWith("Reporting/OverViewSummary.aspx?", overview);
        }

        // Every page ReportHelper and the client open stands in the server's web folder, and every resolution the report
        // viewer and the exports ask the report extractor for (the viewer's reports, the CSV exports' and the PDF's) is a
        // Resolution name whose stylesheet turns a report into its output.
        [Fact]
        public void ThePagesAndStylesheetsTheClientAsksForAreThere()
        {
            string web = Path.Combine(WebServicesTests.FindRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web");
            // Representatives with an empty Url have no page of their own and are skipped; the
            // three added pages are opened by name, not through ReportRepresentatives.
            foreach (string page in ReportHelper.ReportRepresentatives.Values.Where(r => r.Url != "").Select(r => "Reporting/" + r.Url + ".aspx")
                .Concat(new[] { "Error.aspx", "FYI.aspx", "LanroNiaHelp.aspx" }))
                Assert.True(File.Exists(Path.Combine(web, page)), page + " is missing");

            // Only const fields (IsLiteral) ending in "_CSV" are taken; GetRawConstantValue reads
            // them without an instance. Distinct drops a name that both the viewer and the export
            // use.
            var resolutions = new[] { typeof(ReportViewer), typeof(BatchExportProgressPage) }
                .SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                .Where(f => f.IsLiteral && f.Name.EndsWith("_CSV")).Select(f => (string)f.GetRawConstantValue())
                .Concat(new[] { ReportType.EstateView, ReportType.AssessmentApplication, ReportType.AssessmentAction, ReportType.PivotIssues,
                    ReportType.ApplicationDetail, ReportType.ActionDetail }.Select(ReportHelper.ResolutionFor))
                .Concat(new[] { "pdf_summary" }).Distinct().ToList();
            // If the constants were renamed, reflection would find none and the loop below would
            // check nothing; this keeps one known name in the list.
            Assert.Contains("action_summary_csv", resolutions);
            foreach (string name in resolutions)
            {
                RuleModuleManager.Resolution resolution = RuleModuleManager.GetResolutionObj(name);
                // The name must come back from its Resolution unchanged, so every name asked for
                // is a Resolution name.
                Assert.Equal(name, resolution.ToString());
                var transform = new XslCompiledTransform();
                transform.Load(XmlReader.Create(new StringReader(ReportPagesTests.WithSnippets(resolution))));
                // A report with no rows must still transform without throwing; the output is not
                // checked.
                transform.Transform(XmlReader.Create(new StringReader("<report name='Windows 7'/>")), null, new StringWriter());
            }

            // the PDF's lines, as ReportExtractor.RetrievePdf transforms its report (MSXML), keep the stylesheet's spaces
            var xsl = new FreeThreadedDOMDocument60();
            // MSXML's XSLTemplate takes its stylesheet only from a free-threaded DOM, hence
            // FreeThreadedDOMDocument60 here and a plain DOMDocument60 for the input.
            xsl.loadXML(ReportPagesTests.WithSnippets(RuleModuleManager.Resolution.pdf_summary));
            var report = new DOMDocument60();
            report.loadXML("<report name='Windows 7'><row name='Zeta Editor' version='1.2' manufacturer='Zeta'><cell col-ref='module_rag' std_mod_rag='10'/></row></report>");
            IXSLProcessor processor = new XSLTemplate60 { stylesheet = xsl }.createProcessor();
            processor.input = report;
            processor.transform();
            // std_mod_rag 10 shows as Red, and the single spaces around version and manufacturer
            // come from the stylesheet's text.
            Assert.Contains(">Zeta Editor 1.2 (Zeta): Red<", (string)processor.output);
        }
    }
}
