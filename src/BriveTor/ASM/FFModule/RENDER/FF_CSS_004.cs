using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// Child selectors, which old IE versions ignore (as IE7_CSS_004).
    /// </summary>
    class FF_CSS_004 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// Matches only a bare tag name right before the brace, as in "ul &gt; li {"; "ul &gt; li.a
        /// {" is not matched.
        /// </summary>
        public FF_CSS_004(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\>\s*\w*\s*?\{")
        {
        }
    }
}
