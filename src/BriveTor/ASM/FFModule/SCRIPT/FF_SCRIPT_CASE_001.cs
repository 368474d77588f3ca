/*
 * Flags getElementById calls whose argument matches an element id in the same text only when the
 * letter case differs. FilterMatches gathers every id and name attribute from the text into fields
 * and drops the other calls. GetCaptures then reuses those fields, so it requires FilterMatches to
 * have run on the same text first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    internal class FF_SCRIPT_CASE_001 : JavaScriptRegexRule<CaptureFile> 
    {
        #region Constructors

        public FF_SCRIPT_CASE_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, new List<string>(){ 
                @"getElementById\([""'](?<idName>.+?)[""']\)"
            })
        {
            // Gives the base class the word getElementById through PreFilterSqlWords.
            PreFilterSqlWords = new List<string>() { "getElementById" };

            // Captures the quoted value of an id attribute in any tag, stopping at the first
            // closing quote.
            regexElementIds = new Regex(@"<\w+\b[^>]*?\bid\s*=\s*[""'](?<id>.+?)[""'].*?/?>", regexOptions);
            regexElementNames = new Regex(@"<\w+\b[^>]*?\bname\s*=\s*[""'](?<name>.+?)[""'].*?/?>", regexOptions);
        }

        #endregion Constructors

        #region Methods

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Stores all id and name attribute matches for the current text; GetCaptures and
            // GetValueCaptures read these fields later.
            currentHtmlElementIds = regexElementIds.Matches(text).Cast<Match>().ToList();
            currentHtmlElementNames = regexElementNames.Matches(text).Cast<Match>().ToList();

            Dictionary<string, string> elementIds = GetElementIdsFromMatches();
            Dictionary<string, string> elementNames = GetElementNamesFromMatches();

            foreach (Match match in matches.ToArray())
            {
                string idName = match.Groups["idName"].Value;

                // A call whose argument matches a name attribute in any letter case is always
                // kept.
                if (elementNames.ContainsKey(idName))
                     continue;

                // Otherwise the call is dropped if no id matches it in any letter case, or if the
                // stored id has exactly the same case. For example, getElementById('MyDiv') is
                // kept with id="mydiv", dropped with id="MyDiv", and dropped when no such id
                // exists.
                if (!elementIds.ContainsKey(idName)
                    || String.Equals(elementIds[idName], idName, StringComparison.InvariantCulture))
                    matches.Remove(match);
            }
        }

        /// <summary>
        /// For each kept call, returns the argument capture followed by every id and name attribute
        /// value that equals it ignoring case, so the report can point at both ends.
        /// </summary>
        protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
        {
            List<Capture> captures = new List<Capture>();
            if (matches != null)
                foreach (var match in matches)
                {
                    var capture = match.Groups["idName"];
                    captures.Add(capture);
                    captures.AddRange(GetValueCaptures(capture));
                }

            return captures;
        }

        private Dictionary<string, string> GetElementIdsFromMatches()
        {
            var idMatches = from m in currentHtmlElementIds select m.Groups["id"].Value;

            // The dictionary is case-insensitive and keeps the first spelling seen. With id="Foo"
            // and id="foo" on the page, "Foo" is stored, so getElementById('foo') is kept.
            Dictionary<string, string> elementIds = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (string match in idMatches)
            {
                if (!elementIds.ContainsKey(match))
                    elementIds[match] = match;
            }

            return elementIds;
        }

        private Dictionary<string, string> GetElementNamesFromMatches()
        {
            var idMatches = from m in currentHtmlElementNames select m.Groups["name"].Value;

            Dictionary<string, string> elementIds = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (string match in idMatches)
            {
                if (!elementIds.ContainsKey(match))
                    elementIds[match] = match;
            }

            return elementIds;
        }

        private IEnumerable<Capture> GetValueCaptures(Capture getterCapture)
        {
            // Lists the matching id captures first, then the matching name captures. A null field
            // here means FilterMatches has not run yet.
            return currentHtmlElementIds.Select(m => m.Groups["id"])
                .Where(c => string.Equals(c.Value, getterCapture.Value, StringComparison.InvariantCultureIgnoreCase))
                .Concat(
                    currentHtmlElementNames.Select(m => m.Groups["name"])
                    .Where(c => string.Equals(c.Value, getterCapture.Value, StringComparison.InvariantCultureIgnoreCase)));
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// These fields are overwritten on each FilterMatches call and hold the attribute matches
        /// for the last text it processed.
        /// </summary>
        private List<Match> currentHtmlElementIds;
        private List<Match> currentHtmlElementNames;

        private Regex regexElementIds;
        private Regex regexElementNames;
        /// <summary>
        /// Field initialisers run before the constructor body, so this value is already set when
        /// the constructor builds the two attribute regexes.
        /// </summary>
        private RegexOptions regexOptions = RegexOptions.IgnoreCase;

        #endregion Fields
    }
}
