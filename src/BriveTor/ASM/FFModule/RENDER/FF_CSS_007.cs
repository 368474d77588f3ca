using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.RENDER
{
    /// <summary>
    /// Properties written with the empty comment hack, which only old IE versions read (as IE7_CSS_003).
    /// </summary>
    class FF_CSS_007 : CssRegexRule<CaptureFile>
    {
        public FF_CSS_007(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"['|""|^|\s*][a-zA-Z-]*/\*\*/:.*?[;|$|}|""|']")
        {
        }

        protected override bool FilterOutComments()
        {
            return false;
        }
    }
}
