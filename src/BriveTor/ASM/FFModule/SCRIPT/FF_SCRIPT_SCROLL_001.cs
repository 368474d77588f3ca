using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	///   <para>
	///     Rule detecting usage of doScroll() method.
	///   </para>
	/// </summary>
	/// <remarks>
	///   <para>
	///     The rule uses doScroll as pre-filter and tries to match the member access.
	///   </para>
	/// </remarks>
	public class FF_SCRIPT_SCROLL_001 : JavaScriptRegexRule<CaptureFile>
	{
		private const string preFilter = @"doScroll";

		/// <summary>
		/// The static list is shared by every instance of this rule.
		/// </summary>
		private static List<string> regexes = new List<string>() {
			RegexTemplates.ForMemberAccess("doScroll")
		};

		public FF_SCRIPT_SCROLL_001(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever, regexes)
		{
			// The pre-filter word is the same name as the member pattern; change both together.
			PreFilterSqlWords = new List<string>() { preFilter };
		}
	}
}
