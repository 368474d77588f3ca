/*
 * Flags access to caller on arguments through the shared member-access template, with "caller" as
 * the pre-filter word.
 */
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_DOM_002 : JavaScriptRegexRule<CaptureFile>
    {
        private static readonly string regexExpression =
            RegexTemplates.ForMemberAccess("arguments", "caller");
            
        /// <summary>
        /// An instance field rather than a const; field initialisers run before the constructor
        /// body that reads it.
        /// </summary>
        private string preFilter = "caller";
        public FF_SCRIPT_DOM_002(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever, regexExpression)
        {
            this.PreFilterSqlWords = new List<string> { preFilter };
        }
    }
}
