using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// The "* html" hack, which only old IE versions apply (as IE7_CSS_001).
    /// </summary>
    class FF_CSS_001 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// Group passed to the base; it spans only "* html", so the whitespace and selector word
        /// after it stay outside the reported text.
        /// </summary>
        const string NameCaptureGroup = "capture";

        public FF_CSS_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"(?<capture>\*\s*html)\s+\w*?", NameCaptureGroup)
        {
        }
    }
}
