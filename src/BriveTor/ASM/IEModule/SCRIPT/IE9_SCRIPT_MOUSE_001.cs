/*
 * Flags reads of a button property on objects named e or args, such as e.button; the pattern has
 * no word boundaries, so any name ending in e or args, like node.button, also matches.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    public class IE9_SCRIPT_MOUSE_001 : JavaScriptRegexRule<IECaptureFile> {
        public IE9_SCRIPT_MOUSE_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, @"(e|args)\s*\.\s*button") { 
        }
    }
}
