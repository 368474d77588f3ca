using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// VML behaviour selectors, which only IE renders (as IE8_CSS_002).
    /// </summary>
    class FF_CSS_002_1 : CssRegexRule<CaptureFile>
    {
        const string NameCaptureGroup = "capture";

        /// <summary>
        /// Matches the escaped selector v\: followed by "* {" or a tag name such as v\:shape; only
        /// "v\:" is captured.
        /// </summary>
        public FF_CSS_002_1(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"(?<capture>\bv\\:)\s*?(?:\*\s*\{|\w*?\b)", NameCaptureGroup)
        {
        }
    }
}
