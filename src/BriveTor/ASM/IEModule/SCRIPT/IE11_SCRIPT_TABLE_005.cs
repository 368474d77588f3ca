/*
 * Flags script that tests document.all inside an if condition, with all as the only
 * PreFilterSqlWords entry.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;


namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE11_SCRIPT_DOM_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string preFilter = "all";

        public IE11_SCRIPT_DOM_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, regexes)
        {
            PreFilterSqlWords = new List<string>()
                {
                    preFilter
                };
        }

        /// <summary>
        /// Covers the dot form and the bracket form with either quote. "if (document.all)" and
        /// "if(document["all"])" both match. "if (document.all &amp;&amp; x)" does not, because the
        /// closing parenthesis must follow directly.
        /// </summary>
        private static List<string> regexes = new List<string>()
             {
             @"if\s*\(\s*document(?:.all|\s*\[\s*(?:'|"")all(?:'|"")\s*\]\s*)\)",
             };

    }
}
