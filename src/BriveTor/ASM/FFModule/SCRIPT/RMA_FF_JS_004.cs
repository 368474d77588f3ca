/*
 * Flags createElement calls whose argument is a double-quoted string beginning with "<", such as
 * document.createElement("<input name='a'>").
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_DOM_001 : JavaScriptRegexRule<CaptureFile>
    {
        /// <summary>
        /// Pre-filter word for the base; the pattern cannot match text lacking it.
        /// </summary>
        const string preFilter = "createElement";
        public FF_SCRIPT_DOM_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> retriever)
            : base(ruleGroup, retriever, @"(\.createElement\s*?\(\s*?""\s*?\<)")
        {
            this.PreFilterSqlWords = new List<string> { preFilter };
        }
    }
}
