using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Flags conditional-comment openers that mention IE, such as "&lt;!--[if lt IE 9]&gt;",
    /// scanning markup with comments left in.
    /// </summary>
    class FF_SCRIPT_VERSION_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_SCRIPT_VERSION_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>()
            {
               @"\[if.*(IE).*?\>" 
            };
        }

        /// <summary>
        /// Returns false, opting this rule out of the base FilterOutComments step, since the text
        /// it targets sits inside HTML comments.
        /// </summary>
        protected override bool FilterOutComments()
        {
            return false;
        }
    }
}
