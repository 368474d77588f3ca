/*
 * Reports script access to a createStyleSheet member, using a pattern built by RegexTemplates, and
 * hands "createStyleSheet" to the base as the pre-filter word.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    public class IE11_SCRIPT_STYLE_001 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Static and shared across instances; it holds one member-access pattern.
        /// </summary>
        private static List<string> regexes = new List<string> { RegexTemplates.ForMemberAccess("createStyleSheet") };
        private const string preFilter = "createStyleSheet";
        public IE11_SCRIPT_STYLE_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes) 
        {
            PreFilterSqlWords = new List<string> { preFilter };
        }
        
    }
}
