/*
 * Flags an element that gets a handler through attachEvent and is later cloned through clone or
 * cloneNode under the same name.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_EVENT_001 : JavaScriptRegexRule<CaptureFile>
    {
        public FF_SCRIPT_EVENT_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
        {
            this.PreFilterSqlWords = new List<string> { "attachEvent" };
        }

        /// <summary>
        /// In "btn.attachEvent('onclick', f); c = btn.cloneNode(true)" element is "btn" and clone
        /// is "btn.cloneNode"; the backreference demands the same identifier.
        /// </summary>
        private static List<string> regexes = new List<string> 
        { 
            @"(?<element>\b\w+).attachEvent.*(?<clone>\k<element>\.(?:clone|cloneNode))",
        };
    }
}
