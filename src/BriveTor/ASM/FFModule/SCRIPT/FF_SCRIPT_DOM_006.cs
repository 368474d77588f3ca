using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Rule detecting <c>appendChild</c> or <c>insertBefore</c> called on the document itself (as IE9_SCRIPT_DOM_006).
    /// </summary>
    class FF_SCRIPT_DOM_006 : JavaScriptRegexRule<CaptureFile>
    {
        public FF_SCRIPT_DOM_006(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"document\.(appendChild|insertBefore)")
        {
        }
    }
}
