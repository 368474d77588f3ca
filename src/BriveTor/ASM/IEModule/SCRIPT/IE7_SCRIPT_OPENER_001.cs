/*
 * Searches HTML captures for script that assigns self to window.opener. The pattern goes to the
 * JavaScriptRegexRule base, and FilterFile limits it to HTML files in IE7 document mode.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE7_SCRIPT_OPENER_001 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Whitespace on either side of the = is optional, so window.opener=self and window.opener
        /// = self both match.
        /// </summary>
        public IE7_SCRIPT_OPENER_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)

            : base(rule_group, fileRetriever, @"window.opener([\s]*)=([\s]*)self")
        {

        }	

        /// <summary>
        /// True only for HTML files whose IE7Mode is DOCUMENT.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType == FileType.HTML && file.IE7Mode == Modes.DOCUMENT);
        }
    }
}
