using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// Properties written with the underscore hack, which only old IE versions read (as IE7_CSS_002).
    /// </summary>
    class FF_CSS_002 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// The \b before the underscore stops names like max_width from matching mid-word; the
        /// value may be quoted, as in _zoom: 'normal'.
        /// </summary>
        public FF_CSS_002(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"\b_\w+\s*:\s*?[""']?\w+[""']?")
        {
        }
    }
}
