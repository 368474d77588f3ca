/*
 * Looks for reads of .responseXml in script, then replaces each hit with the adoptNode,
 * importNode, appendChild or insertBefore calls found in nearby text. The base scans with the
 * responseXml pattern and a pre-filter word list. FilterMatches swaps the hits for method-call
 * matches taken from a text excerpt around each one. The method regexes are compiled once in the
 * static constructor and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    public class IE9_SCRIPT_XML_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const int MaxAllowedLineBreaks = 30;
        
        
        /// <summary>
        /// With appendChild this becomes appendChild\s*\(.*?\). Without Singleline, the call must
        /// close on the same line as its name.
        /// </summary>
        private const string MethodCallTemplate = @"{0}\s*\(.*?\)";

        private static string[] ObjectMethods =
        {
            "adoptNode",
            "importNode",
            "appendChild",
            "insertBefore"
        };
        private static List<Regex> methodCallRegexes;

        static IE9_SCRIPT_XML_001()
        {
            // Builds one compiled regex for each of the four method names.
            methodCallRegexes = ObjectMethods
                .Select(m => new Regex(string.Format(MethodCallTemplate, m), RegexOptions.Compiled))
                .ToList();
        }

        private static readonly List<string> preFilteredWords = new List<string> { "responseXml" };

        public IE9_SCRIPT_XML_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\.responseXml")
        {
            // Passes the word list to the base as its pre-filter; the word appears in the search
            // pattern.
            PreFilterSqlWords = preFilteredWords;
        }
        protected override void FilterMatches(List<Match> matches, string text)
        {
            // When nothing matched, the list is left empty and unchanged.
            if (matches.Any())
            {
                var allResults = new List<Match>();

                foreach (var match in matches)
                {
                    // The excerpt is whatever GetNLines returns for the hit's position with a
                    // limit of 30, so positions in the results are relative to the excerpt, not to
                    // the whole text.
                    var temp = text.GetNLines(MaxAllowedLineBreaks, match.Index);

                    var results = methodCallRegexes
                   .SelectMany(r => r.Matches(temp).OfType<Match>())
                   .ToList();

                    // Excerpts from nearby hits can overlap, so the same call can be added more
                    // than once.
                    allResults.AddRange(results);
                }

                // If no method call appears near any hit, the rule ends up with no matches.
                matches.Clear();
                matches.AddRange(allResults);
            }
        }

        
    }
}
