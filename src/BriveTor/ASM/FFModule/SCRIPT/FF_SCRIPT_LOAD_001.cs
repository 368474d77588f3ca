using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	///   <para>
	///     Rule detects access to the readyState property and the onreadystatechange event.
	///   </para>
	/// </summary>
	/// <remarks>
	///   <para>
	///     The rule uses both names as pre-filter and tries to match their member access.
	///   </para>
	/// </remarks>
	public class FF_SCRIPT_LOAD_001 : JavaScriptRegexRule<CaptureFile>
	{
		private const string preFilterEvent = @"onreadystatechange";
		private const string preFilterProperty = @"readyState";

		/// <summary>
		/// There is one member-access pattern per name. The list is static and shared by every
		/// instance.
		/// </summary>
		private static List<string> regexes = new List<string>() {
			RegexTemplates.ForMemberAccess("onreadystatechange"),
			RegexTemplates.ForMemberAccess("readyState")
		};

		public FF_SCRIPT_LOAD_001(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever, regexes)
		{
			// Each pre-filter word is one of the member names in regexes; keep both lists in step
			// when adding a name.
			PreFilterSqlWords = new List<string>() { preFilterEvent, preFilterProperty };
		}
	}
}
