using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using BriveTor.ASM.BusinessLogic.ReportArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.RuleEngine
{
    // The report viewer asks for a report with no module chosen yet: the manager answers with its default page. A report's
    // XML becomes HTML through the stylesheet of its resolution, with the shared snippets put in as
    // RuleModule.RetrieveReportXML puts them.
    public class ReportPagesTests
    {
        /// <summary>
        /// Every resolution's stylesheet must carry the FORM_DATA_INSERT marker; [%BASE_URL%] is
        /// filled with a local server address so links can be checked.
        /// </summary>
        static string Stylesheet(RuleModuleManager.Resolution resolution)
        {
            string xsl = WithSnippets(resolution);
            Assert.Contains("<!--FORM_DATA_INSERT-->", xsl);
            return xsl.Replace("[%BASE_URL%]", "http://127.0.0.1:8199/");
        }

        /// <summary>
        /// The snippet markers are filled with the manager's shared snippets and the preview banner
        /// is blanked; ReportLinkTests uses this too.
        /// </summary>
        internal static string WithSnippets(RuleModuleManager.Resolution resolution)
        {
            return Report.GetXSLT(resolution)
                .Replace("<!--INSERT_RAG_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetJournalRagsXsltSnippet())
                .Replace("<!--INSERT_REPORT_ICON_SNIPPET-->", RuleModuleManager.GetInsertReportIconSnippet())
                .Replace("<!--REPORT_TITLE_SNIPPET-->", RuleModuleManager.GetReportTitleSnippet())
                .Replace("<!--COUNT_RAGS_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetCountRagsXsltSnippet())
                .Replace("<!--COUNT_QS_RAGS_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetCountQSRagsXsltSnippet())
                .Replace("{TECH_PREVIEW_BANNER}", "");
        }

        static string Render(string xsl, string xml)
        {
            var transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(new StringReader(xsl)));
            var html = new StringWriter();
            transform.Transform(XmlReader.Create(new StringReader(xml)), null, html);
            return html.ToString();
        }

        [Fact]
        public void EachResolutionsStylesheetTurnsItsReportIntoHtml()
        {
            // An empty report must still produce an HTML page for each of these resolutions.
            foreach (var resolution in new[] { RuleModuleManager.Resolution.quick_start, RuleModuleManager.Resolution.app_group_summary,
                RuleModuleManager.Resolution.app_detail, RuleModuleManager.Resolution.action_summary, RuleModuleManager.Resolution.action_detail })
                Assert.Contains("<html>", Render(Stylesheet(resolution), "<report name='XenApp Hosted'/>"));

            // A rule with rag 10 and cst_rule_rag 5 must show as Amber; app sid 7 becomes an
            // app_detail link, with '&' escaped as &amp; in the HTML.
            string issues = Render(Stylesheet(RuleModuleManager.Resolution.err_summary),
                "<report name='XenApp Hosted' rule_module='xenapprulemodule' token='t1' selected-analysed-apps-count='2' analysed-apps-count='5'>" +
                "<group id='COMPAT' name='Compatibility'><rule id='IS_001' name='Interactive services' rag='10' cst_rule_rag='5' count='1'" +
                " percent='50.0' action_name='Repackage' sub_action_name=''><app sid='7' name='Acme Viewer' version='2.1'/><hidden count='1'/></rule></group></report>");
            Assert.Contains("Interactive services", issues);
            Assert.Contains("Amber", issues);
            Assert.Contains("FRMKEY_RESOLUTION=app_detail&amp;FRMKEY_APP_SID=7", issues);
            // hidden count 1 is shown as the number licensed to assessment level only.
            Assert.Contains("1 licensed to assessment level only", issues);
            // A report that is an <error> element renders as "no report data", not as an empty
            // page.
            Assert.Contains("no report data", Render(Stylesheet(RuleModuleManager.Resolution.err_summary), "<error reason='x'/>"));
        }

        // Search and browse: the pages ReportExtractor.RetrieveSearchandBrowse makes from Explorer's XML.
        static string SearchBrowse(string xsl, string xml)
        {
            // Search and browse stylesheets take only the base URL; none of the report snippets
            // are put in.
            return Render(xsl.Replace("[%BASE_URL%]", "http://127.0.0.1:8199/"), xml);
        }

        [Fact]
        public void SearchAndBrowsePagesLinkTheApplicationsTablesAndFiles()
        {
            string main = SearchBrowse(Explorer.GetSearchandBrowseXslt(),
                "<browse><user><token>t1</token></user><application><id>3</id><name>Acme Viewer</name><manufacturer>Acme</manufacturer>" +
                "<version>2.1</version><source>MSI</source></application></browse>");
            Assert.Contains("FRMKEY_ACTION=BrowseTables&amp;FRMKEY_APP_ID=3", main);
            Assert.Contains("name=\"FRMKEY_SEARCH_FOR\"", main);

            string tables = SearchBrowse(Explorer.GetMSITablesXsl(),
                "<browse><user><token>t1</token></user><application><id>3</id><name>Acme Viewer</name></application>" +
                "<tables><table name='file' real_name='msi_file' count='12'/><table name='font' real_name='msi_font' count='0'/></tables></browse>");
            Assert.Contains("FRMKEY_ACTION=BrowseData&amp;FRMKEY_APP_ID=3&amp;FRMKEY_TABLE=msi_file", tables);
            // The font table has count 0, so it gets no BrowseData link; the file table with 12
            // rows does.
            Assert.DoesNotContain("FRMKEY_TABLE=msi_font", tables);

            string data = SearchBrowse(Explorer.GetTableDataXsl(),
                "<browse><user><token>t1</token></user><application><id>3</id><name>Acme Viewer</name></application>" +
                "<table><name>file</name><column>filename</column><column>version</column><row><coldata>viewer.exe</coldata><coldata>2.1.0.0</coldata></row></table></browse>");
            Assert.Contains("<th>filename</th>", data);
            Assert.Contains("<td>viewer.exe</td>", data);

            string files = SearchBrowse(Explorer.GetSearchForXslt(),
                "<browse><search><user><token>t1</token></user><table><match><count>1</count><file>acme.dll</file>" +
                "<aprov><count>0</count><product>Acme Viewer</product><man>Acme</man><version>2.1</version></aprov><osprov/><require/></match></table></search></browse>");
            Assert.Contains("acme.dll", files);
            Assert.Contains("Acme Viewer", files);
            // The no-match text is wrapped in spaces; the page must still carry the message.
            Assert.Contains("No match for x found", SearchBrowse(Explorer.GetSearchForXslt(),
                "<browse><search><user><token>t1</token></user><table><nomatch><search> No match for x found </search></nomatch></table></search></browse>"));
        }

        [Fact]
        public void WithNoModuleTheReportIsTheDefaultPage()
        {
            // The transaction is configured for the LanroNia database on the local server.
            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
            var managers = new RuleModuleManagers();
            // Managers are kept by configuration identifier; the lookup below uses the identifier
            // of the same configuration.
            managers.CreateRuleModuleManager(true, tran, false, false, null);
            RuleModuleManager manager = managers.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);

            string html;
            // With every module argument null there is no report data, and html carries the
            // default page instead.
            Assert.Null(manager.GetReportData(tran, null, null, new NameValueCollection(), out html, null, null, null, null, null, 0, null, null));

            var page = new XmlDocument();
            // LoadXml needs well-formed XML, so the default page must be XHTML for this to pass.
            page.LoadXml(html);
            Assert.Equal("LanroNia reports", page.SelectSingleNode("/html/head/title").InnerText);
        }
    }
}
