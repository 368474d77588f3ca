/*
 * Flags getElementsByTagName calls whose tag name also appears as the local part of a namespaced
 * tag in the same text, such as "<v:shape>". FilterMatches collects these local names in lower
 * case, then removes every match whose captured name is not among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_DOM_005 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Both regexes name their capture tagName, so this one constant reads from either.
        /// </summary>
        private const string NameTagNameGroup = "tagName";

        private readonly Regex namespacedTagsRegex;

        public IE9_SCRIPT_DOM_005(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, @"document\.getElementsByTagName\(['""](?<tagName>[A-Za-z]+)['""]\)", NameTagNameGroup)
        {
            // Matches an opening tag with a prefix, a colon and a local name, allowing spaces
            // around the colon: "< v : shape" captures shape.
            this.namespacedTagsRegex = new Regex(@"\<\s*" +
                                                 @"\w+" +
                                                 @"\s*" +
                                                 @"\:" +
                                                 @"\s*" +
                                                 @"(?<tagName>\w+)\b",
                                                 RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            var tagNamesInNamespaces =
                namespacedTagsRegex
                    .Matches(text)
                    .OfType<Match>()
                    .Select(m => m.Groups[NameTagNameGroup].Value.ToLower())
                    .Distinct();

            foreach (Match match in matches.ToArray())
            {
                // Lower-casing both sides makes the comparison case-insensitive, so
                // getElementsByTagName('Shape') is kept when the markup has "<v:shape>".
                var tagName = match.Groups[NameTagNameGroup].Value.ToLower();
                if (!tagNamesInNamespaces.Contains(tagName))
                {
                    matches.Remove(match);
                }
            }
        }
    }
}
