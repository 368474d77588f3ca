/*
 * Flags script that reads href on an identifier, as in link.href, or that calls
 * getAttribute('href') with either quote style.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_DOM_003 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE8_SCRIPT_DOM_003(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, @"\b\w*?\.(?:href|getAttribute\([""']href[""']\))")
        {
        }
    }
}
