/*
 * Flags <link> tags with rel="stylesheet" whose matched text does not contain ".css", the pattern
 * finding candidates and FilterMatches removing the rest.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_MIME_001 : WebAppRegexRule<CaptureFile>
    {
        const string STYLESHEET_EXTN = ".css";

        public FF_SCRIPT_MIME_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>()
            {
                @"<link.*?(rel=[""']stylesheet[""']).*?(type=[""'][\w/:]+[""'])?.*?/?>"
            };
        }

        /// <summary>
        /// '&lt;link rel="stylesheet" href="site.css"&gt;' is removed and '&lt;link
        /// rel="stylesheet" href="/styles"&gt;' stays; string.Contains is ordinal, so ".CSS" is not
        /// removed.
        /// </summary>
        protected override void FilterMatches(List<Match> matches, string text)
        {
            matches.RemoveAll(m => m.Value.Contains(STYLESHEET_EXTN));
        }
    }
}
