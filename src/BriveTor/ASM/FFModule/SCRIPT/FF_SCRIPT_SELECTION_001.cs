using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Rule detecting use of the IE-only <c>selection</c> object (as IE11_SCRIPT_SELECTION_001).
    /// </summary>
    public class FF_SCRIPT_SELECTION_001 : JavaScriptRegexRule<CaptureFile>
    {
        private const string preFilter = "selection";

        /// <summary>
        /// Static and shared by every instance. It holds one member-access pattern built by
        /// RegexTemplates for selection.
        /// </summary>
        private static List<string> regexes = new List<string>() {
            RegexTemplates.ForMemberAccess("selection")
        };

        public FF_SCRIPT_SELECTION_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
        {
            PreFilterSqlWords = new List<string>() { preFilter };
        }
    }
}
