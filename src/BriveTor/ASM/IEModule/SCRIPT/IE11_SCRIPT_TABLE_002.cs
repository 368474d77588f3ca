/*
 * Flags member access to filters in captured script, but drops every match from any text that also
 * contains a jQuery version declaration.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE10_SCRIPT_DOM_002 : JavaScriptRegexRule<IECaptureFile>
    {
        private readonly Regex jqueryFileRegex;

        public IE10_SCRIPT_DOM_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, RegexTemplates.ForMemberAccess("filters"))
        {
            // Matches text such as jquery: "1.8.2", with any spacing around the colon, at least
            // one digit or dot inside the double quotes, and any letter case.
            jqueryFileRegex = new Regex(@"jquery\s*\:\s*\""[\d\.]+?\""", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // A single hit anywhere in the text clears the whole list, not only the matches near
            // it.
            if (jqueryFileRegex.IsMatch(text))
            {
                matches.Clear();
            }
        }
    }
}
