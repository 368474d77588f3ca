/*
 * Flags srcElement member access using the shared template, with "srcElement" as pre-filter word.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_EVENT_005 : JavaScriptRegexRule<CaptureFile>
    {
        const string preFilter = "srcElement";
        public FF_SCRIPT_EVENT_005(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
        {
            this.PreFilterSqlWords = new List<string> { preFilter };
        }

        /// <summary>
        /// A single template pattern; further member names would be added here alongside matching
        /// pre-filter words.
        /// </summary>
        private static List<string> regexes = new List<string> 
        {             
            RegexTemplates.ForMemberAccess("srcElement"), 
        };
    }
}
