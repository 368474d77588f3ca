using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Flags styleFloat member access, passing the template-built pattern straight to the base
    /// without a pre-filter list.
    /// </summary>
    class FF_SCRIPT_STYLE_001 : JavaScriptRegexRule<CaptureFile>
    {
        const string PropertyStyleFloat = "styleFloat";

        public FF_SCRIPT_STYLE_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, RegexTemplates.ForMemberAccess(PropertyStyleFloat)) { }
    }
}
