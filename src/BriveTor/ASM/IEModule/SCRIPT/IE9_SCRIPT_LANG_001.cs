/*
 * Finds variables initialised from a member access, such as var f = obj.method, and keeps only
 * those the text calls as functions. FilterMatches must run before GetCaptures: it refills the
 * functionCalls field with the call sites it finds, and GetCaptures adds them after the variable
 * captures.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.IEModule.SCRIPT {
    class IE9_SCRIPT_LANG_001 : JavaScriptRegexRule<IECaptureFile> {

        private const string NameVarGroup = "var";
        private const string NameCallGroup = "call";
        private const string FormatFunctionCallRegex = @"\b(?<" + NameCallGroup + @">{0})\s*\(";

        /// <summary>
        /// Each FilterMatches call replaces this list, so only calls from the latest text remain.
        /// </summary>
        private List<Capture> functionCalls;

        public IE9_SCRIPT_LANG_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\bvar\s+(?<" + NameVarGroup + @">\b[a-zA-Z_$][\w$]*?)\s*=\s*[a-zA-Z_$][\w$]*[\.\[][\w$\.\[\]\""\']+", NameVarGroup) { }

        protected override void FilterMatches(List<Match> matches, string text) {
            functionCalls = new List<Capture>();
            // Iterates over a copy so matches can be removed from the live list.
            foreach (var match in matches.ToArray())
                if (!this.FoundFunctionCallForMatchedVar(match, text))
                    matches.Remove(match);
        }
        protected override IEnumerable<Capture> GetCaptures(List<Match> matches) {
            var variableCaptures = base.GetCaptures(matches);
            return variableCaptures.Concat(functionCalls);
        }

        private bool FoundFunctionCallForMatchedVar(Match match, string text) {
            var capturedVar = match.Groups[NameVarGroup];
            // The group's text is formatted into the pattern unescaped and the search ignores
            // case, so var Fn = a.b is kept when the text contains fn( anywhere, even before the
            // declaration.
            var funcCalls = Regex.Matches(text, string.Format(FormatFunctionCallRegex, capturedVar), RegexOptions.IgnoreCase | RegexOptions.Multiline).OfType<Match>();
            // Call sites are recorded for every checked variable, so two variables with the same
            // name add the same calls twice.
            functionCalls.AddRange(funcCalls.Select(m => m.Groups[NameCallGroup]));
            return funcCalls.Any();
        }

    }

}
