/*
 * Reports script that reaches an HTML object element through window["name"] when that object has a
 * direct child with the same name attribute. FindMatches parses the page with HtmlAgilityPack,
 * stores the qualifying names and returns no matches of its own. FilterMatches then scans the same
 * text for window["name"] lookups and adds those whose key is a stored name. FilterMatches reads
 * what FindMatches stored, so it relies on FindMatches having run first on the same text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using HtmlAgilityPack;

namespace BriveTor.ASM.IEModule.PAGE
{
    public class IE9_PAGE_OBJECT_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string ObjectName = "objName";
        private const string NameAttribute = "name";

        /// <summary>
        /// Per-instance state passed from FindMatches to FilterMatches; it is rebuilt on every
        /// FindMatches call.
        /// </summary>
        private List<string> objectFallbackNames;

        /// <summary>
        /// The base pattern matches an object tag whose name value reappears in a later name
        /// attribute, e.g. &lt;object name="p"&gt;&lt;param name="p"&gt;, and captures p as
        /// objName.
        /// </summary>
        public IE9_PAGE_OBJECT_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(
                ruleGroup,
                fileRetriever,
                @"\<object[^>]+name=[""'](?<objName>.*?)[""'].*?name=[""']\k<objName>[""']",
                ObjectName)
        {
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            // Only external script files are skipped; pages and inline content are still examined.
            return file.FileType != FileType.ExternalJavascript;
        }

        /// <summary>
        /// Results come only from FilterMatches, which appends to the list returned here once the
        /// object names are known.
        /// </summary>
        protected override List<Match> FindMatches(string text)
        {
            FindObjectFallbackNames(text);
            return new List<Match>();
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Without a qualifying object element nothing can be reported, so the script scan is
            // skipped.
            if (!objectFallbackNames.Any())
                return;

            var jsMatchesByObjectNamesMap = SearchJSObjectNameOccurrencies(text);

            // Keys are compared ignoring case, so a stored "Player" accepts window["player"].
            matches.AddRange(jsMatchesByObjectNamesMap
                .Where(jsMatch => objectFallbackNames.Contains(jsMatch.Key, System.StringComparer.OrdinalIgnoreCase))
                .Select(jsMatch => jsMatch.Value));
        }

        private Dictionary<string, Match> SearchJSObjectNameOccurrencies(string text)
        {
            // Matches a variable assigned from window["name"] and later used with a dot, e.g. p =
            // window["Player"]; ... p.play(); Singleline lets the later use sit on another line.
            var objNameRegex = new Regex(@"\b(?<var>\w+?)\s*=\s*window\[[""'](?<objName>\w+?)[""']\].*?(?<varAccess>\k<var>\.)",
                RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

            var matches = new Dictionary<string, Match>();

            foreach (Match objNameMatch in objNameRegex.Matches(text).Cast<Match>())
            {
                var objName = objNameMatch.Groups[ObjectName].Value;
                // The first assignment for each key wins. Keys are case-sensitive here, so "A" and
                // "a" keep separate entries.
                if (!matches.ContainsKey(objName))
                {
                    matches.Add(objName, objNameMatch);
                }
            }

            return matches;
        }

        private void FindObjectFallbackNames(string text)
        {
            objectFallbackNames = new List<string>();

            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(text);

            var objectNodes = htmlDoc.DocumentNode.SelectNodes("//object");

            // SelectNodes gives null rather than an empty collection when the page has no object
            // element.
            if (objectNodes == null)
                return;

            foreach (var objectNode in objectNodes.Where(on => on.Attributes[NameAttribute] != null))
            {
                var nameAttrValue = objectNode.Attributes[NameAttribute].Value;

                var childNodes = objectNode.ChildNodes;

                if (childNodes != null)
                {
                    // Only direct children are checked, and names are compared ignoring case, so
                    // <object name="A"><param name="a"> counts.
                    if (childNodes.Where(cn => cn.Attributes[NameAttribute] != null)
                        .Any(cn => nameAttrValue.Equals(cn.Attributes[NameAttribute].Value,
                            System.StringComparison.OrdinalIgnoreCase)))
                    {
                        objectFallbackNames.Add(nameAttrValue);
                    }
                }
            }
        }
    }
}
