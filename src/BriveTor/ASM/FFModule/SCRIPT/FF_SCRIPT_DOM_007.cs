using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using HtmlAgilityPack;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Rule detecting script access to the rows, children and bodies of the page's tables (as IE9_SCRIPT_DOM_007).
    /// </summary>
    public class FF_SCRIPT_DOM_007 : JavaScriptRegexRule<CaptureFile>
    {
        private const string PropertyName = "captureGroup";
        private readonly List<string> _regexPatterns = new List<string>();

        /// <summary>
        /// Patterns are built per page in FindMatches from that page's tables.
        /// </summary>
        public FF_SCRIPT_DOM_007(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, string.Empty, PropertyName)
        {
        }

        protected override bool FilterFile(CaptureFile file)
        {
            return (file.FileType != FileType.Webpage);
        }

        protected override List<Match> FindMatches(string text)
        {
            var document = new HtmlDocument();
            document.LoadHtml(text);

            var matches = new List<Match>();
            // SelectNodes returns null rather than an empty collection when there are no tables.
            // The early return then skips even the getElementsByTagName pattern.
            HtmlNodeCollection tables = document.DocumentNode.SelectNodes("//table");
            if (tables == null)
                return matches;

            var tableIds = new List<string>();
            var multiHeadTableIds = new List<string>();
            foreach (HtmlNode table in tables)
            {
                // Tables without an id cannot be reached through getElementById, so they are
                // skipped.
                if (table.Attributes["id"] == null)
                    continue;
                string id = table.Attributes["id"].Value;
                tableIds.Add(id);
                // Only tables with more than one thead or tfoot feed the tBodies patterns.
                // Descendants include nested tables.
                if (table.Descendants("thead").Count() > 1 || table.Descendants("tfoot").Count() > 1)
                    multiHeadTableIds.Add(id);
            }

            AddPropertyPatterns(multiHeadTableIds, "tBodies");
            AddPropertyPatterns(tableIds, "rows");
            AddPropertyPatterns(tableIds, "children");
            // Added for every page with at least one table, whether or not any table has an id.
            _regexPatterns.Add("(?<captureGroup>document\\.getElementsByTagName\\(['\"]table['\"]\\))");

            foreach (var pattern in _regexPatterns)
                matches.AddRange(CompileRegex(pattern).Matches(text).Cast<Match>());
            // Cleared because _regexPatterns is an instance field; otherwise one page's patterns
            // would carry over into the next call.
            _regexPatterns.Clear();
            return matches;
        }

        private void AddPropertyPatterns(List<string> tableIds, string propertyName)
        {
            // No ids means no alternation to build; an empty (?:) would match getElementById('')
            // calls.
            if (tableIds.Count == 0)
                return;

            // Ids are escaped, so an id like a.b matches only literally.
            var ids = string.Join("|", tableIds.Select(id => Regex.Escape(id)).ToArray());
            _regexPatterns.Add(string.Format(@"document\.getElementById\(['""](?:{0})['""]\)(?<captureGroup>\.{1})", ids, propertyName));
            // Second form: the element is stored in a variable and the property is read later
            // through that same variable, as in t = document.getElementById('grid') ... t.rows.
            _regexPatterns.Add(string.Format(@"\b(?<var>\w+?)\s*=\s*document\.getElementById\(['""](?:{0})['""]\)(?<internal>.*?)(?<captureGroup>\k<var>\.{1})", ids, propertyName));
        }
    }
}
