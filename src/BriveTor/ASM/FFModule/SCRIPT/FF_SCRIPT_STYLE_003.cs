using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	///   <para>
	///     Rule detects usage of createStyleSheet to manipulate stylesheet.
	///   </para>
	/// </summary>
	/// <remarks>
	///   <para>
	///     The rule uses createStyleSheet as pre-filter and tries to match the member access.
	///   </para>
	/// </remarks>
	public class FF_SCRIPT_STYLE_003 : JavaScriptRegexRule<CaptureFile>
	{
		private const string preFilter = @"createStyleSheet";

		/// <summary>
		/// The static list is shared by every instance of this rule.
		/// </summary>
		private static List<string> regexes = new List<string>() {
			RegexTemplates.ForMemberAccess("createStyleSheet")
		};

		public FF_SCRIPT_STYLE_003(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever, regexes)
		{
			// The pre-filter word is the same name as the member pattern; change both together.
			PreFilterSqlWords = new List<string>() { preFilter };
		}
	}
}
