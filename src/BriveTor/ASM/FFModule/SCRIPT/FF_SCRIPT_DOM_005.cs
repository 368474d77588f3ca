using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Rule detecting <c>getElementsByTagName</c> called with the name of a namespaced tag of the page (as IE9_SCRIPT_DOM_005).
    /// </summary>
    class FF_SCRIPT_DOM_005 : JavaScriptRegexRule<CaptureFile>
    {
        private const string NameTagNameGroup = "tagName";

        /// <summary>
        /// Collects the part after the prefix, so "&lt;v:shape" gives "shape".
        /// </summary>
        private readonly Regex namespacedTagsRegex = new Regex(@"\<\s*\w+\s*\:\s*(?<tagName>\w+)\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// The tag argument allows letters only, so getElementsByTagName("v:shape") itself never
        /// matches.
        /// </summary>
        public FF_SCRIPT_DOM_005(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"document\.getElementsByTagName\(['""](?<tagName>[A-Za-z]+)['""]\)", NameTagNameGroup)
        {
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Both sides are lower-cased, so <o:P> in the page keeps a call for "p".
            var tagNamesInNamespaces = namespacedTagsRegex.Matches(text).OfType<Match>()
                .Select(m => m.Groups[NameTagNameGroup].Value.ToLower()).Distinct().ToList();

            foreach (Match match in matches.ToArray())
            {
                // Drops calls whose tag name appears in no prefixed tag of the same text.
                if (!tagNamesInNamespaces.Contains(match.Groups[NameTagNameGroup].Value.ToLower()))
                    matches.Remove(match);
            }
        }
    }
}
