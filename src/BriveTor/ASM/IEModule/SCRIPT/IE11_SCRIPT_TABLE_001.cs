/*
 * Flags calls to __doPostBack in captured script and passes decl as the group name along with the
 * pattern.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE10_SCRIPT_DOM_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string NameGroupDoPostBack = "decl";

        /// <summary>
        /// The lookbehind rejects the name when function precedes it, so "function __doPostBack(a,
        /// b)" is skipped while "__doPostBack('btn', '')" matches.
        /// </summary>
        public IE10_SCRIPT_DOM_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, @"(?<!function\s*)(?<decl>__doPostBack)\s*\(", NameGroupDoPostBack)
        {
        }
    }
}
