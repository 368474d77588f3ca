/*
 * Flags execScript member access built from the shared template, with the method name doubling as
 * pre-filter word.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	public class FF_SCRIPT_EXEC_001 : JavaScriptRegexRule<CaptureFile>
	{
        const string preFilter = "execScript";
		public FF_SCRIPT_EXEC_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regexes)
		{
            this.PreFilterSqlWords = new List<string> { preFilter };
		}

        /// <summary>
        /// The list form lets more patterns join without changing the constructor call.
        /// </summary>
        private static List<string> regexes = new List<string> 
        {             
            RegexTemplates.ForMemberAccess("execScript")
        };
	}
}
