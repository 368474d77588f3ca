/*
 * Flags attachEvent and detachEvent member access, with one template pattern and one pre-filter
 * word per method name.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_EVENT_002 : JavaScriptRegexRule<CaptureFile>
    {
        const string preFilterAttach = "attachEvent";
        const string preFilterDetach = "detachEvent";

        public FF_SCRIPT_EVENT_002(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
        {
            // Each method has its own word here and its own pattern below, so adding a method
            // means extending both lists.
            this.PreFilterSqlWords = new List<string> { preFilterAttach, preFilterDetach };
        }

        private static List<string> regexes = new List<string> 
        {             
            RegexTemplates.ForMemberAccess("attachEvent"),
            RegexTemplates.ForMemberAccess("detachEvent")
        };
    }
}
