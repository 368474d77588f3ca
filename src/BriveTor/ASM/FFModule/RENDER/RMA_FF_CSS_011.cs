/*
 * Flags CSS filter declarations whose value contains a parenthesised call, plus filter member
 * access in script, by passing two patterns and the "capture" group name to the CssRegexRule base,
 * which also scans JavaScript here.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.RENDER
{
    class FF_CSS_008 : CssRegexRule<CaptureFile>
    {
        const string CssKeywordFilter = "filter";

        /// <summary>
        /// The first pattern skips values starting with "function": "filter: alpha(opacity=50)"
        /// matches whole, while "filter: function(x)" finds no match.
        /// </summary>
        private static readonly List<string> FindFilterRegexes = new List<string>()
        {
            @"\bfilter\s*\:\s*?((?!function)[^\<\>\)])*?\([^\<\>]*?\)",
            RegexTemplates.ForMemberAccess("filter")
        };

        const string NameCaptureGroup = "capture";

        public FF_CSS_008(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
           : base(ruleGroup, fileRetriever, FindFilterRegexes, NameCaptureGroup)
        {
            this.AnalyseInJavaScript = true;
            this.PreFilterSqlWords = new List<string> { CssKeywordFilter };
        }
    }
}
