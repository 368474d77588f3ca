/*
 * Flags any member access to cssText in captured script, built from the shared member-access
 * template with no extra filtering.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_DOM_002 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string PropertyCssText = "cssText";

        public IE8_SCRIPT_DOM_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, RegexTemplates.ForMemberAccess(PropertyCssText))
        {
        }
    }
}
