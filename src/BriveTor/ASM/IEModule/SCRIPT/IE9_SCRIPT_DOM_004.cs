/*
 * Flags script that stores document.createDocumentFragment() in a variable and later calls
 * getElementById on that same variable, and passes apiAccess as the group name.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_DOM_004 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string NameApiAccessGroup = "apiAccess";

        /// <summary>
        /// The backreference requires the same name, so "frag = document.createDocumentFragment();
        /// frag.getElementById('a')" matches, while a call on a different variable does not.
        /// </summary>
        public IE9_SCRIPT_DOM_004(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, @"(?<var>[a-zA-Z_$][0-9a-zA-Z_$]*)?" +
                                         @"\s*=\s*" +
                                         @"document\.createDocumentFragment\(\)" +
                                         @".*?" +
                                         @"(?<apiAccess>\k<var>\.getElementById)", NameApiAccessGroup)
        {
        }
    }
}
