/*
 * Finds conditional-comment tests on IE, such as <!--[if lt IE 9]>. Comment filtering is turned
 * off, because these markers sit inside HTML comments.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE_SCRIPT_VERSION_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE_SCRIPT_VERSION_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)

            : base(rule_group, fileRetriever)
        {
            // For [if lt IE 9]> the greedy .* runs up to IE, and the lazy .*? stops at the first >
            // after it.
            this.Regexes = new List<string>()
            {
                @"\[if.*(IE).*?\>"
            };
        }	

        /// <summary>
        /// Returning false keeps comment content in the text this rule searches.
        /// </summary>
        protected override bool FilterOutComments()
        {
            return false;
        }

    }
}
