using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	/// <para>
	/// Rule detecting access to <c>href</c> attribute or property.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// The rule detects access to href attribute or property.
	/// The property can be accessed using <c>.href</c> or method
	/// <c>.getAttribute(&quot;href&quot;)</c>.
	/// For example, <c>oElm.href</c> and <c>oElm.getAttribute('href')</c> is detected.
	/// </para>
	/// <para>
	/// Method <c>getAttribute()</c> must be called on a variable
	/// so it is known that the accessor is attribute and not property.
	/// </para>
	/// </remarks>
	internal class FF_SCRIPT_URL_001 :
		JavaScriptRegexRule<CaptureFile>
	{
		/// <summary>
		/// The lazy \w*? may be empty, so "location.href" and "x().href" both match. getAttribute
		/// matches only with a quoted literal 'href', not with a variable argument.
		/// </summary>
		public FF_SCRIPT_URL_001(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever, @"\b\w*?\.(?:href|getAttribute\([""']href[""']\))")
		{
		}
	}
}
