using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Rule detecting <c>getElementById</c> called on a document fragment (as IE9_SCRIPT_DOM_004).
    /// </summary>
    class FF_SCRIPT_DOM_003 : JavaScriptRegexRule<CaptureFile>
    {
        private const string NameApiAccessGroup = "apiAccess";

        /// <summary>
        /// Matches frag = document.createDocumentFragment() followed later by frag.getElementById.
        /// \k&lt;var&gt; requires the same variable name, and only "frag.getElementById" is
        /// reported.
        /// </summary>
        public FF_SCRIPT_DOM_003(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, @"(?<var>[a-zA-Z_$][0-9a-zA-Z_$]*)?" +
                                             @"\s*=\s*" +
                                             @"document\.createDocumentFragment\(\)" +
                                             @".*?" +
                                             @"(?<apiAccess>\k<var>\.getElementById)", NameApiAccessGroup)
        {
        }
    }
}
