/*
 * Finds script that reads innerHTML or innerText of an element fetched by getElementById, and
 * keeps a hit only when the same text holds an element with that id whose inner text contains a
 * line break and whose id appears once in an id="..." attribute. FilterMatches collects the script
 * ids, GetMatchesFromHtml parses the text with HtmlAgilityPack to check those elements, and the
 * surviving script matches are followed by the matching id attribute matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.IEModule.SCRIPT {
    public class IE9_SCRIPT_DOM_008 : JavaScriptRegexRule<IECaptureFile> {

        private const string CaptureGroupName = "capturedGroup";
        private const string CaptureElementId = "elementId";

        /// <summary>
        /// The first pattern handles a direct call chain, the second a variable assigned from
        /// getElementById and later read, through a backreference to the variable name; both
        /// capture the id and the property access.
        /// </summary>
        public IE9_SCRIPT_DOM_008(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) 
            :base(ruleGroup, fileRetriever, 
            new List<string>(){
                @"document\.getElementById\(['""](?<elementId>.*?)['""]\)(?<capturedGroup>\.(innerHTML|innerText))",
                @"\b(?<var>\w+?)\s*=\s*document.getElementById\(['""](?<elementId>.*?)['""]\).*?\k<var>(?<capturedGroup>\.(innerText|innerHTML))",
            }, CaptureGroupName) { }

        /// <summary>
        /// Returns true for every file type other than Script; the base rule decides what that
        /// means.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file) {
            return file.FileType != FileType.Script;
        }

        protected override void FilterMatches(List<Match> matches, string text) {
            var matchedElementIDs = new HashSet<string>();
            foreach (var match in matches)
                matchedElementIDs.Add(match.Groups[CaptureElementId].Value);
            var elementIDsMatches = GetMatchesFromHtml(text, matchedElementIDs);
            // A null result means no candidate element had a line break in its text, so every
            // match is dropped.
            if (elementIDsMatches == null) {
                matches.Clear();
                return;
            }
            matches.RemoveAll(m => !elementIDsMatches.ContainsKey(m.Groups[CaptureElementId].Value));
            // The Where runs over the trimmed list and ToList materializes it before AddRange, so
            // each kept script match gets its id attribute match appended once; two reads of id x
            // yield two script matches plus two copies of x's attribute match.
            matches.AddRange(matches.Where(m => elementIDsMatches.ContainsKey(m.Groups[CaptureElementId].Value)).Select(m => elementIDsMatches[m.Groups[CaptureElementId].Value]).ToList());
        }

        private Dictionary<string, Match> GetMatchesFromHtml(string text, HashSet<string> elementIDs) {
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(text);
            var filteredHtmlNodes = htmlDoc.DocumentNode.AllNodes()
                .Where(m => m.Attributes["id"] != null && elementIDs.Contains(m.Attributes["id"].Value));
            var emptyTags = new List<string>();
            foreach (var node in filteredHtmlNodes)
                if (node.InnerText.Contains("\n"))
                    emptyTags.Add(node.Attributes["id"].Value);
            if (!emptyTags.Any()) return null;
            // The ids are joined unchanged into an alternation, and only double-quoted id
            // attributes are found.
            var regex = new Regex(@"id=\""(?<elementId><elementIDs>)\""".Replace("<elementIDs>", string.Join("|", emptyTags.ToArray())));
            var matches = from Match m in regex.Matches(text) select m;
            // Grouping ignores case; an id seen more than once, in any casing, is left out of the
            // dictionary, so its script matches are removed.
            var IDsToMatches = from g in matches.GroupBy(m => m.Groups[CaptureElementId].Value, StringComparer.OrdinalIgnoreCase)
                               where (g.Count() == 1)
                               select new { ID = g.First().Groups[CaptureElementId].Value, Match = g.First() };
            return IDsToMatches.ToDictionary(g => g.ID, g => g.Match);
        }
    }
}
