/*
 * Flags fileSize member access through the shared template, with "fileSize" as pre-filter word.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	public class FF_SCRIPT_SIZE_001 : JavaScriptRegexRule<CaptureFile>
	{
        const string preFilter = "fileSize";
		public FF_SCRIPT_SIZE_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
		{
            this.PreFilterSqlWords = new List<string> { preFilter };
		}

        /// <summary>
        /// Pattern and pre-filter are built from the same literal.
        /// </summary>
        private static List<string> regexes = new List<string> 
        {             
            RegexTemplates.ForMemberAccess("fileSize")
        };
	}
}
