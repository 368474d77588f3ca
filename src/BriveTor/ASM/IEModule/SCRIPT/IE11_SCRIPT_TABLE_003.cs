/*
 * Flags script that accesses namespaces on document, using the template that pairs a variable with
 * a member, and adds no filtering on top of the base rule.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE10_SCRIPT_DOM_003 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE10_SCRIPT_DOM_003(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, RegexTemplates.ForMemberAccessWithVariable("document", "namespaces"))
        {
        }
    }
}
