/*
 * Flags script that calls appendChild or insertBefore directly on document, with no extra
 * filtering over the base rule.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_DOM_006 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE9_SCRIPT_DOM_006(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base (ruleGroup, fileRetriever, @"document\.(appendChild|insertBefore)")
            { 
            }
    }
}
