/*
 * Parses captured text as HTML and builds regexes that catch script reaching the page's tables
 * through getElementById followed by tBodies, rows or children, plus any
 * getElementsByTagName('table') call. FindMatches stores the text and the parsed document,
 * GetMatches gathers table ids and queues patterns, and ProcessMatches runs each queued pattern
 * over the raw text and then empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using HtmlAgilityPack;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    public class IE9_SCRIPT_DOM_007 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Set by FindMatches and read by GetMatches and ProcessMatches, so an instance works on
        /// one text at a time.
        /// </summary>
        private string _htmlText;
        private HtmlDocument _htmlDocumentInstance;
        /// <summary>
        /// Every pattern built here names the part it reports with this group.
        /// </summary>
        private const string PropertyName = "captureGroup";
        /// <summary>
        /// Filled by the helper methods and emptied by ProcessMatches, so patterns from one file do
        /// not carry into the next.
        /// </summary>
        private List<string> _regexPatterns = new List<string>();

        public IE9_SCRIPT_DOM_007(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, string.Empty, PropertyName)
        {
        }

        protected override List<Match> FindMatches(string text)
        {
            var document = new HtmlDocument();
            document.LoadHtml(text);
            _htmlText = text;
            _htmlDocumentInstance = document;
            return GetMatches();
        }

        /// <summary>
        /// Returns true for any file whose type is not Markup.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != FileType.Markup);
        }

        private List<Match> GetMatches()
        {
            var matches = new List<Match>();
            var tableIds = new List<string>();
            var multithreadElementsIds = new List<string>();

            // SelectNodes returns null, not an empty collection, when the document has no table.
            HtmlNodeCollection tableCollection = _htmlDocumentInstance.DocumentNode.SelectNodes("//table");
            if (tableCollection == null)
            {
                return matches;
            }

            foreach (HtmlNode currentNode in tableCollection)
            {
                // Tables without an id are skipped because the property patterns look tables up by
                // id.
                if (currentNode.Attributes["id"] != null)
                {
                    var currentId = currentNode.Attributes["id"].Value;
                    tableIds.Add(currentId);
                    // Only tables with more than one thead or tfoot descendant get the tBodies
                    // pattern, while rows and children apply to every table that has an id.
                    if (currentNode.Descendants("thead").Count() > 1 || currentNode.Descendants("tfoot").Count() > 1)
                    {
                        multithreadElementsIds.Add(currentId);
                    }
                }
            }


            GetPropertiesMatches(multithreadElementsIds, "tBodies");
            GetPropertiesMatches(tableIds, "rows");
            GetPropertiesMatches(tableIds, "children");
            if (tableCollection.Count > 0)
            {
                GetMethodsMatches();
            }

            matches = ProcessMatches();
            return matches;
        }

        private List<Match> ProcessMatches()
        {
            var matches = new List<Match>();
            foreach (var pattern in _regexPatterns)
            {
                var regexInstance = CompileRegex(pattern);
                matches.AddRange(regexInstance.Matches(_htmlText).Cast<Match>());
            }
            _regexPatterns.Clear();
            return matches;
        }
        
        private void GetPropertiesMatches(List<string> tableIds, string propertyName)
        {
            // With no ids the alternation would be empty and would match getElementById(''), so no
            // pattern is added.
            if (tableIds.Count == 0)
            {
                return;
            }

            // Escaping keeps each id literal: the ids grid and t.1 give "grid|t\.1".
            var tableIdsString = string.Join( "|", tableIds.Select(id => Regex.Escape(id)).ToArray());
            _regexPatterns.Add(string.Format(@"document\.getElementById\(['""](?:{0})['""]\)(?<captureGroup>\.{1})", tableIdsString, propertyName));
            // Also catches access through a variable: "t = document.getElementById('grid');
            // t.rows" matches, because the backreference ties the property access to the same
            // name.
            _regexPatterns.Add(string.Format(@"\b(?<var>\w+?)\s*=\s*document\.getElementById\(['""](?:{0})['""]\)(?<internal>.*?)(?<captureGroup>\k<var>\.{1})", tableIdsString, propertyName));
        }

        private void GetMethodsMatches()
        {
            // Matches getElementsByTagName('table') with either quote style, regardless of any
            // ids.
            _regexPatterns.Add("(?<captureGroup>document\\.getElementsByTagName\\(['\"]table['\"]\\))");

        }

    }
}
