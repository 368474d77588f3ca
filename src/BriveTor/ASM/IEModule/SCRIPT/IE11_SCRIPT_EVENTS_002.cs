/*
 * Flags feature tests of the form if (document.all) or if (document['all']), with the single word
 * all as pre-filter.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    class IE11_SCRIPT_EVENTS_002 : JavaScriptRegexRule<IECaptureFile> {
        const string preFilter = "all";

        public IE11_SCRIPT_EVENTS_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, regexes) {
                PreFilterSqlWords = new List<string>() { preFilter };
        }

        /// <summary>
        /// Example: if ( document [ "all" ] ) matches, since spaces are allowed around the brackets
        /// and either quote type; if (document.all &amp;&amp; x) does not, as the closing
        /// parenthesis must follow directly.
        /// </summary>
        static List<string> regexes = new List<string>(){
            @"if\s*\(\s*document(?:.all|\s*\[\s*(?:'|"")all(?:'|"")\s*\]\s*)\)"
        };
    }

}
