using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// CSS expressions, which only IE evaluates (as IE8_CSS_001).
    /// </summary>
    class FF_CSS_001_1 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// Matches a property name, a colon and the word expression, as in "width : expression"; no
        /// argument list is required.
        /// </summary>
        public FF_CSS_001_1(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\b\w+\s*:\s*expression")
        {
        }
    }
}
