/*
 * Flags scripts that test document.all in an if condition, as a property or as a quoted indexer,
 * with "all" as pre-filter word.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_EVENT_004 : JavaScriptRegexRule<CaptureFile>
    {
        const string preFilter = "all";

        public FF_SCRIPT_EVENT_004(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
        {
            this.PreFilterSqlWords = new List<string> { preFilter };
        }

        /// <summary>
        /// Matches "if (document.all)" and "if (document["all"])" alike.
        /// </summary>
        private static List<string> regexes = new List<string> 
        { 
            @"if\s*\(\s*document(?:.all|\s*\[\s*(?:'|"")all(?:'|"")\s*\]\s*)\)",
        };
    }
}
