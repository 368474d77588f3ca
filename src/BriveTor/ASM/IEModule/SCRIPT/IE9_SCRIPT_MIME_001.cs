/*
 * Finds stylesheet <link> tags and reports those that do not declare type text/css. The search
 * pattern goes to the WebAppRegexRule base. FilterMatches then uses a second regex to drop the
 * tags that do carry that type.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_MIME_001 : WebAppRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Case-insensitive check for type="text/css" with either quote style, run on each match's
        /// text.
        /// </summary>
        private Regex stylesheetType;

        public IE9_SCRIPT_MIME_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.stylesheetType = new Regex(@"type=[""']text/css['""]", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            // Matches any <link ...> that has rel="stylesheet" or rel='stylesheet'. The type group
            // is optional, so links without a type also match.
            this.Regexes = new List<string>()
            {
                @"<link.*?(rel=[""']stylesheet[""']).*?(type=[""'][\w/:]+[""'])?.*?/?>"
            };             
                
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // For example, <link rel="stylesheet" href="a.css"> is kept, while <link
            // rel='stylesheet' type='TEXT/CSS'> is removed.
            matches.RemoveAll(m => stylesheetType.Match(m.Value).Success);
        }       

        

    }
}
