using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// First-child sibling selectors, which old IE versions ignore (as IE7_CSS_006).
    /// </summary>
    class FF_CSS_006 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// Text matched here, such as "li:first-child + li {", also matches the adjacent sibling
        /// pattern of FF_CSS_005.
        /// </summary>
        public FF_CSS_006(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @":first-child\s*\+\s*\w*\s*?\{")
        {
        }
    }
}
