using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	/// Rule detecting usage of &quot;cssText&quot; property.
	/// </summary>
	/// <remarks>
	/// Rule&#160;detects properties in the form of <c>.cssText</c> and <c>['cssText']</c>.
	/// For example, <c>oSylePtr.cssText</c> as well as <c>oSylePtr['cssText']</c> and
	/// <c>gotStyleSheets[propName][&quot;cssText&quot;]</c>.
	/// </remarks>
	internal class FF_SCRIPT_STYLE_002 : JavaScriptRegexRule<CaptureFile>
	{
		private const string PropertyCssText = "cssText";

		/// <summary>
		/// Unlike the sibling rules, this one sets no pre-filter words, so only the member-access
		/// pattern decides a match.
		/// </summary>
		public FF_SCRIPT_STYLE_002(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever, RegexTemplates.ForMemberAccess(PropertyCssText))
		{
		}
	}
}
