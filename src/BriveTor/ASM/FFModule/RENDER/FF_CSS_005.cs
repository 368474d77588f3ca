using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// Adjacent sibling selectors, which old IE versions ignore (as IE7_CSS_005).
    /// </summary>
    class FF_CSS_005 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// Matches only a bare tag name right before the brace, as in "h1 + p {"; "h1 + p.a {" is
        /// not matched.
        /// </summary>
        public FF_CSS_005(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\+\s*\w*\s*?\{")
        {
        }
    }
}
