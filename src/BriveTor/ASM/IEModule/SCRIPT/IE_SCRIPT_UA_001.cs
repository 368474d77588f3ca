/*
 * Flags script that reads navigator.appVersion, userAgent, appName or product in HTML captures.
 * The pattern goes to the JavaScriptRegexRule base, and FilterFile restricts it to IE7 document
 * mode.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE_SCRIPT_UA_001 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// The alternation matches only these four property names after navigator., so
        /// navigator.appCodeName does not match.
        /// </summary>
        public IE_SCRIPT_UA_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever) 
            : base(rule_group, fileRetriever,@"(navigator\.(appVersion|userAgent|appName|product))")
        {}

        /// <summary>
        /// True only for HTML files whose IE7Mode is DOCUMENT.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType == FileType.HTML) && (file.IE7Mode == Modes.DOCUMENT);
        }

        

    }
}
