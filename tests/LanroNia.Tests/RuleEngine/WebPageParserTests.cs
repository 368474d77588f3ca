using BriveTor.ASM.Common.RuleModules.Rules;
using Xunit;

namespace LanroNia.Tests.RuleEngine
{
    // The web rules take a captured page's scripts and styles from WebPageParser.
    public class WebPageParserTests
    {
        const string Page =
            "<html><head>" +
            "<style>td { color: red }</style>" +
            "<script type=\"text/javascript\">document.all.item('x');</script>" +
            "</head><body onload=\"init()\">" +
            "<a href=\"javascript:window.open('a.htm')\">open</a>" +
            "<a href=\"page.htm\">page</a>" +
            "<div style=\"zoom: 1\">text</div>" +
            "</body></html>";

        [Fact]
        public void ReadsThePagesScriptsAndStyles()
        {
            var parser = new WebPageParser(Page);

            // The order follows the document: the script body, the onload value, then the
            // javascript: href without its prefix. The plain href gives nothing.
            Assert.Equal(new[] { "document.all.item('x');", "init()", "window.open('a.htm')" }, parser.GetJavaScriptSnippets());
            // The style element comes first, then the style attribute's value.
            Assert.Equal(new[] { "td { color: red }", "zoom: 1" }, parser.GetCssSnippets());
        }
    }
}
