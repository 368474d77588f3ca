using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.PAGE
{
    internal class FF_PAGE_EXT_001 : WebAppRegexRule<CaptureFile>
    {
        #region Constructors

        public FF_PAGE_EXT_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // Inside the character classes, "&amp;" adds the characters &, a, m, p and ;
            // individually, not the entity as one unit.
            this.Regexes = new List<string>() { @"(http|ftp|https):\/\/[\w\-_]+(?:\.[\w\-_]+)+(?:[\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?" };
        }

        #endregion Constructors

        #region Methods

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Iterates over a copy so that matches can be removed from the list inside the loop.
            foreach (var match in matches.ToArray())
            {
                if (match.Value.ToLower().Contains("www.w3.org"))
                    matches.Remove(match);
            }
        }

        #endregion Methods
    }
}
