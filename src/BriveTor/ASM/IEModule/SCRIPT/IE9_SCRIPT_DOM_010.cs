/*
 * Reports iframes declared with an id in the markup that script later removes through removeChild
 * on a variable set from getElementById with that id. The base pattern finds the iframe ids,
 * FilterMatches keeps only iframes whose id has such a script match, and those script matches are
 * appended after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    public class IE9_SCRIPT_DOM_010 : JavaScriptRegexRule<IECaptureFile> {

        private static string IFrameCaptureGroupName = "captureGroup";

        public IE9_SCRIPT_DOM_010(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\<iframe[^>]*?id=\""(?<captureGroup>[^\""]*?)\""", IFrameCaptureGroupName) { }

        protected override void FilterMatches(List<Match> matches, string text) {
            var iframeIDs = new HashSet<string>();
            foreach (Match m in matches)
                iframeIDs.Add(m.Groups[IFrameCaptureGroupName].Value);
            // With no iframe ids no script search runs and the list, already empty, is left as it
            // is.
            if (!iframeIDs.Any()) return;
            //  Obtain from js matches that contain the removeChild function call with iframe ID as parameter
            var extraMatches = ObtainMatchesInJS(iframeIDs, text);
            matches.RemoveAll(m => !extraMatches.ContainsKey(m.Groups[IFrameCaptureGroupName].Value));
            // The appended list is built with ToList before AddRange, so one script match is added
            // per kept iframe match.
            matches.AddRange(matches.Where(m => extraMatches.ContainsKey(m.Groups[IFrameCaptureGroupName].Value))
                .Select(m => extraMatches[m.Groups[IFrameCaptureGroupName].Value]).ToList());
        }

        protected override bool FilterFile(IECaptureFile file) {
            return file.FileType != FileType.Script;
        }

        private Dictionary<string, Match> ObtainMatchesInJS(IEnumerable<string> iframeIDs, string text) {
            // Example: for id frame1, var f = document.getElementById('frame1'); ...
            // p.removeChild(f) matches, with capturedIframe holding frame1 and captureGroup
            // holding removeChild(f).
            var regexString = @"\b(?<var>\w+?)\s*=\s*document.getElementById\(['""](?<capturedIframe><iframeIDs>)['""]\).*?(?<captureGroup>removeChild\(\k<var>\))"
                .Replace("<iframeIDs>", string.Join("|", iframeIDs.ToArray()));
            var regex = this.CompileRegex(regexString);
            // Several removals of the same iframe collapse to the first one, so each kept iframe
            // gets at most one appended match.
            return regex.Matches(text).Cast<Match>().GroupBy(m => m.Groups["capturedIframe"].Value).ToDictionary(g => g.Key, g => g.First());
        }
    }
}
