/*
 * Reports CSS filter declarations that take a parenthesised value, and script access to a filter
 * member of style; AnalyseInJavaScript also runs these patterns over script.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.RENDER
{
	internal class IE10_CSS_001 : CssRegexRule<IECaptureFile>
	{
        public IE10_CSS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, ruleRegexes)
        {
            AnalyseInJavaScript = true;
            // "filter" is the pre-filter word the base receives for this rule.
            PreFilterSqlWords = new List<string>
            {
                "filter"
            };
        }

        /// <summary>
        /// The second pattern matches e.g. filter: alpha(opacity=50) but not filter: function(x),
        /// and it cannot cross &lt; or &gt; into markup.
        /// </summary>
        private static readonly List<string> ruleRegexes =
            new List<string>
            {
                RegexTemplates.ForMemberAccess("style",
                    "filter"),
                @"\bfilter\s*\:\s*?((?!function)[^\<\>\)])*?\([^\<\>]*?\)"
            };
	}
}
