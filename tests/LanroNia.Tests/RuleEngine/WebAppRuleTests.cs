using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using OSImageItem = BriveTor.ASM.BusinessLogic.Objects.OSImageItem;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using Xunit;

namespace LanroNia.Tests.RuleEngine
{
    // The IE/FF script and render rules regex the captured files of the applications, skip what lies
    // inside a comment, and write one cell per application with a microcell per file.
    public class WebAppRuleTests
    {
        /// <summary>
        /// Hands a rule every added file, whatever application ids, text filter or SQL condition it
        /// asks with.
        /// </summary>
        class CapturedFiles : IFileRetriever<CaptureFile>
        {
            readonly List<CaptureFile> _files = new List<CaptureFile>();

            public void Add(string appId, string fileName, string text)
            {
                var content = new FileDataContent { Content = text, DataType = FileDataType.LargeText };
                // The second argument is the file's 1-based position, so each added file gets a
                // distinct id.
                _files.Add(new CaptureFile(appId, (_files.Count + 1).ToString(), "1", fileName, @"C:\site\" + fileName, ref content, FileType.Webpage));
            }

            public IEnumerable<CaptureFile> Retrieve(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlCondition) { return _files; }
            public IEnumerable<CaptureFile> Retrieve(Transaction tran, string appids) { return _files; }
        }

        class IECapturedFiles : IFileRetriever<IECaptureFile>
        {
            readonly List<IECaptureFile> _files = new List<IECaptureFile>();

            public void Add(string appId, string fileName, string text, FileType type)
            {
                var content = new FileDataContent { Content = text, DataType = FileDataType.LargeText };
                // Both modes are Standards for every file; only the file type varies (Webpage or
                // Script).
                _files.Add(new IECaptureFile(appId, (_files.Count + 1).ToString(), "1", fileName, @"C:\site\" + fileName, ref content, Modes.Standards, Modes.Standards, type));
            }

            public IEnumerable<IECaptureFile> Retrieve(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlCondition) { return _files; }
            public IEnumerable<IECaptureFile> Retrieve(Transaction tran, string appids) { return _files; }
        }

        class Report : IReportDataGenerator
        {
            public readonly Dictionary<int, Cell> Cells = new Dictionary<int, Cell>();
            /// <summary>
            /// Null cells are not stored, so an application without findings has no key at all. A
            /// later cell for the same application replaces the earlier one.
            /// </summary>
            public void SetCell(Transaction tran, int appId, string identifier2, string identifier3, Cell cell) { if (cell != null) Cells[appId] = cell; }
            public TimeSpan SqlExecutingCallbackPollInterval { get { return TimeSpan.Zero; } }
            public IdleDelegate SqlExecutingCallback { get; set; }
            public string ApplicationIDs { get; set; }
            public OSImageItem CurrentImage { get { return null; } }
            public OSImageItem PreImage { get { return null; } }
            public OSImageItem PostImage { get { return null; } }
        }

        class Group : RuleGroup
        {
            /// <summary>
            /// The same name and description whatever the culture.
            /// </summary>
            public override string InternalName(CultureInfo culture) { return "WEB"; }
            public override string InternalDescription(CultureInfo culture) { return "WEB"; }
        }

        class ScriptRule : JavaScriptRegexRule<CaptureFile>
        {
            /// <summary>
            /// The escaped dot matches only the literal "document.all", not "documentXall".
            /// </summary>
            public ScriptRule(RuleGroup group, IFileRetriever<CaptureFile> files) : base(group, files, @"document\.all") { }
        }

        class StyleRule : CssRegexRule<CaptureFile>
        {
            /// <summary>
            /// "* html" with any whitespace, or none, between the star and "html".
            /// </summary>
            public StyleRule(RuleGroup group, IFileRetriever<CaptureFile> files) : base(group, files, @"\*\s*html") { }
        }

        // an Internet Explorer module rule, from the module's DLL in web/rulemodule where the server loads it
        static WebAppRegexRule<IECaptureFile> IERule(string name, IECapturedFiles files)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "LanroNia.sln")))
                dir = dir.Parent;
            Assembly module = Assembly.LoadFrom(Path.Combine(dir.FullName, "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", "rulemodule", "ASM_IEModule.dll"));
            // The type is the module namespace plus a name such as "PAGE.IE7_PAGE_BASE_001", built
            // with (RuleGroup, retriever). An unknown name makes GetType return null and
            // CreateInstance throw.
            return (WebAppRegexRule<IECaptureFile>)Activator.CreateInstance(module.GetType("BriveTor.ASM.IEModule." + name), new Group(), files);
        }

        // a Firefox module rule, from the module's DLL beside it
        static WebAppRegexRule<CaptureFile> FFRule(string name, CapturedFiles files)
        {
            Assembly module = Assembly.LoadFrom(Path.Combine(RuleModuleDllTests.RuleModuleDir, "ASM_FFModule.dll"));
            return (WebAppRegexRule<CaptureFile>)Activator.CreateInstance(module.GetType("BriveTor.ASM.FFModule." + name), new Group(), files);
        }

        // the Firefox rule and its Internet Explorer copy each find the same text on one page
        static void BothFind(string ffRule, string ieRule, string page, string text)
        {
            var files = new CapturedFiles();
            files.Add("7", "page.htm", page);
            var ieFiles = new IECapturedFiles();
            ieFiles.Add("7", "page.htm", page, FileType.Webpage);
            var report = new Report { ApplicationIDs = "7" };
            var ieReport = new Report { ApplicationIDs = "7" };

            // A null transaction is enough, because these retrievers ignore it.
            FFRule(ffRule, files).ProcessApplications(null, report);
            IERule(ieRule, ieFiles).ProcessApplications(null, ieReport);

            int at = page.IndexOf(text);
            // The doubled braces are literal, so the expected text is "page.htm:TEXT{{start-end}}"
            // with an exclusive end. Text of length 5 at index 10 gives "{{10-15}}".
            string expected = string.Format("page.htm:{0}{{{{{1}-{2}}}}}", text, at, at + text.Length);
            Assert.Equal(expected, Found(report.Cells[7]));
            Assert.Equal(expected, Found(ieReport.Cells[7]));
        }

        static string Found(Cell cell)
        {
            var found = new List<string>();
            foreach (Microcell micro in cell.Microcells)
                found.Add(micro["Filename"] + ":" + micro["matchesWithIndexes"]);
            return string.Join(" ", found.ToArray());
        }

        [Fact]
        public void ScriptRuleFindsUsesOutsideComments()
        {
            var files = new CapturedFiles();
            string page = "<html><script>\n// document.all is gone\nif (document.all) {}\n/* document.all */\n</script><!-- document.all --></html>";
            files.Add("7", "page.htm", page);
            // The '//' sits inside a string literal and starts no comment, so the later
            // document.all is still found.
            files.Add("7", "lib.js", "var s = '//'; var a = document.all;");
            // Application 8's only use is commented out, so it must get no cell.
            files.Add("8", "clean.htm", "<script>/* document.all */</script>");
            var report = new Report { ApplicationIDs = "7,8" };

            new ScriptRule(new Group(), files).ProcessApplications(null, report);

            int at = page.IndexOf("document.all)");
            int inLib = "var s = '//'; var a = document.all;".IndexOf("document.all");
            Assert.Equal(new[] { 7 }, report.Cells.Keys);
            // 12 is the length of "document.all".
            Assert.Equal(string.Format("page.htm:document.all{{{{{0}-{1}}}}} lib.js:document.all{{{{{2}-{3}}}}}", at, at + 12, inLib, inLib + 12), Found(report.Cells[7]));
        }

        [Fact]
        public void StyleRuleFindsHacksOutsideComments()
        {
            var files = new CapturedFiles();
            // The first "* html" is inside a comment, so LastIndexOf picks the live one; 6 is the
            // length of "* html".
            string css = "/* * html .old { } */\n* html .box { zoom: 1 }";
            files.Add("3", "site.css", css);
            var report = new Report { ApplicationIDs = "3" };

            new StyleRule(new Group(), files).ProcessApplications(null, report);

            int at = css.LastIndexOf("* html");
            Assert.Equal(string.Format("site.css:* html{{{{{0}-{1}}}}}", at, at + 6), Found(report.Cells[3]));
        }

        [Fact]
        public void PagesAreCachedInTheModesOfTheirDoctype()
        {
            // An XHTML 1.0 Transitional doctype with its system identifier gives Standard for
            // ie7mode and AlmostStandards for ie8mode.
            var modes = WebAppModule.GetIEModes("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html><head><title>t</title></head></html>");

            Assert.Equal(Modes.Standard, modes["ie7mode"]);
            Assert.Equal(Modes.AlmostStandards, modes["ie8mode"]);
        }

        [Fact]
        public void IEBaseRuleFindsBaseTagsOutsideTheHead()
        {
            var files = new IECapturedFiles();
            // A base tag inside the head is not reported; only the one in the body of body.htm is.
            files.Add("7", "head.htm", "<html><head><base href=\"http://example.com/\"><title>t</title></head><body></body></html>", FileType.Webpage);
            string tag = "<base href=\"/x/\">";
            string body = "<html><head><title>t</title></head><body>" + tag + "</body></html>";
            files.Add("7", "body.htm", body, FileType.Webpage);
            var report = new Report { ApplicationIDs = "7" };

            IERule("PAGE.IE7_PAGE_BASE_001", files).ProcessApplications(null, report);

            int at = body.IndexOf(tag);
            Assert.Equal(string.Format("body.htm:{0}{{{{{1}-{2}}}}}", tag, at, at + tag.Length), Found(report.Cells[7]));
        }

        [Fact]
        public void FFBaseRuleFindsBaseTagsOutsideTheHead()
        {
            var files = new CapturedFiles();
            files.Add("7", "head.htm", "<html><head><base href=\"http://example.com/\"><title>t</title></head><body></body></html>");
            string tag = "<base href=\"/x/\">";
            string body = "<html><head><title>t</title></head><body>" + tag + "</body></html>";
            files.Add("7", "body.htm", body);
            var report = new Report { ApplicationIDs = "7" };

            FFRule("PAGE.FF_PAGE_BASE_001", files).ProcessApplications(null, report);

            int at = body.IndexOf(tag);
            Assert.Equal(string.Format("body.htm:{0}{{{{{1}-{2}}}}}", tag, at, at + tag.Length), Found(report.Cells[7]));
        }

        [Fact]
        public void ScriptSrcRulesFindScriptsWithDigitsAndQueriesInTheirUrl()
        {
            // The URL has a digit and a hyphen in the host and a query string. The match spans the
            // quoted URL, quotes included.
            string url = "\"https://cdn-2.example.com/lib.js?v=3\"";
            BothFind("SCRIPT.FF_SCRIPT_SRC_001", "SCRIPT.IE8_SCRIPT_SRC_001", "<html><script src=" + url + "></script></html>", url);
        }

        [Fact]
        public void CdfRulesFindLinksToHostsWithDots()
        {
            // The match is the whole href attribute, quotes included.
            string link = "href=\"http://www.example.com/news.cdf\"";
            BothFind("OBS.FF_OBS_CDF_001", "OBS.IE7_OBS_CDF_001", "<html><a " + link + ">news</a></html>", link);
        }

        [Fact]
        public void IEIframeRuleFindsAnIframeRemovedInTwoPlaces()
        {
            var files = new IECapturedFiles();
            // The iframe with id "ad" is removed in both hide and reset. The rule reports the id
            // and the first removeChild in one microcell, comma-separated, and nothing for
            // removeChild(g).
            string script = "document.write('<iframe id=\"ad\"></iframe>');\n"
                + "function hide() { var f = document.getElementById('ad'); document.body.removeChild(f); }\n"
                + "function reset() { var g = document.getElementById('ad'); document.body.removeChild(g); }";
            files.Add("7", "ads.js", script, FileType.Script);
            var report = new Report { ApplicationIDs = "7" };

            IERule("SCRIPT.IE9_SCRIPT_DOM_010", files).ProcessApplications(null, report);

            int id = script.IndexOf("ad\"");
            int removed = script.IndexOf("removeChild(f)");
            // 2 is the length of "ad", 14 that of "removeChild(f)".
            Assert.Equal(string.Format("ads.js:ad{{{{{0}-{1}}}}},removeChild(f){{{{{2}-{3}}}}}", id, id + 2, removed, removed + 14), Found(report.Cells[7]));
        }
    }
}
