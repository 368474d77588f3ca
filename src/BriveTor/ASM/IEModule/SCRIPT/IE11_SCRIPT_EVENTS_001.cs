/*
 * Flags member access to attachEvent and detachEvent, using patterns produced by
 * RegexTemplates.ForMemberAccess and the two method names as pre-filter words.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    public class IE11_SCRIPT_EVENTS_001 : JavaScriptRegexRule<IECaptureFile> {

        const string preFilterAttach = "attachEvent";
        const string preFilterDetach = "detachEvent";

        public IE11_SCRIPT_EVENTS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, regexes) {
            PreFilterSqlWords = new List<string>() { preFilterAttach, preFilterDetach };
        }

        /// <summary>
        /// Although declared after the constructor, this static field is initialized before any
        /// instance is built, so the base call never receives null.
        /// </summary>
        static List<string> regexes = new List<string>() {
            RegexTemplates.ForMemberAccess("attachEvent"),
            RegexTemplates.ForMemberAccess("detachEvent")
        };
    }
}
