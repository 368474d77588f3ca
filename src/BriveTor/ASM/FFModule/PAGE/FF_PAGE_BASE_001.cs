using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.PAGE
{
    /// <summary>
    /// A base tag outside the page's head (as IE7_PAGE_BASE_001).
    /// </summary>
    internal class FF_PAGE_BASE_001 : WebAppRegexRule<CaptureFile>
    {
        // Match a base tag contained in a head tag
        private readonly Regex validBaseRegex = new Regex(@"(?<=<head\b[^>]*?>(?:(?!</head>).)*)(?<base><base\b[^>]*?>)(?=.*?</head>)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        #region Constructors

        /// <summary>
        /// Every base tag is matched first; FilterMatches then drops the ones inside head.
        /// </summary>
        public FF_PAGE_BASE_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>() { @"<base\b[^>]*?>" };
            this.PreFilterSqlWords = new List<string>() { "head", "base" };
        }

        #endregion Constructors

        #region Methods

        protected override bool FilterFile(CaptureFile file)
        {
            return (file.FileType != FileType.Webpage);
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // No raw matches means there is nothing to drop, so the costly head regex is skipped.
            if (matches.Count == 0) return;

            // Find the base tags inside a head tag and drop the matches at the same position
            var validMatches = validBaseRegex.Matches(text).Cast<Match>().ToList();
            // Iterates over a copy, since removing from the list being enumerated would throw.
            foreach (var match in matches.ToArray())
            {
                // Both patterns capture the same "<base" text, so equal start indexes mean the
                // same tag.
                if (validMatches.Any(vm => vm.Groups["base"].Index == match.Index))
                    matches.Remove(match);
            }
        }

        #endregion Methods
    }
}
