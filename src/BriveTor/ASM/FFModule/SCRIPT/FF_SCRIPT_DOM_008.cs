using System.Collections.Generic;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	/// Rule detecting access to <c>tbody</c> element inside <c>table</c>.
	/// </summary>
	/// <remarks>
	/// Rule looks for a fragment of code where a access to element &lt;TABLE&gt;
	/// is performed within certain distance from the access to &lt;TBODY&gt; element
	/// using various methods such as <c>getElementsByTagName</c>,
	/// <c>childNodes</c>, <c>tBodies</c>, etc.
	/// This approach is necessary because nodes can not be accessed directly from variable that
	/// stores the reference to <c>table</c> element.
	/// </remarks>
	internal class FF_SCRIPT_DOM_008 : JavaScriptRegexRule<CaptureFile>
	{
		private const string GroupNameTbodyAccess = "tbodyAccess";
		private const string GroupNameInternal = "internal";

		/// <summary>
		/// The lazy internal group keeps the span between a table creation and the next tbody
		/// access as short as possible. A table creation can be createElement, a jQuery '&lt;table'
		/// string, an innerHTML assignment or append.
		/// </summary>
		public FF_SCRIPT_DOM_008(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever,
			@"(?<tableCreate>document\.createElement\(['""]table['""]\)|\$\(['""]<table.*?['""]\)|\.innerHTML\s*?=\s*?[""'][^""']*?\<table.*?[""']|\.append\([""']<table.*?[""']\))" +
				@"(?<internal>.+?)" +
				@"(?<tbodyAccess>\.(?:getElementsByTagName\([""']tbody[""']\)|\$\([""']tbody[""'],?.*?\)|find\([""']tbody[""']\)|tBodies\[\d+\]))",
			GroupNameTbodyAccess)
		{
		}

		protected override void FilterMatches(List<Match> matches, string text)
		{
			// Loop over a copy: removing from the list while enumerating it directly would throw
			// InvalidOperationException.
			foreach (Match m in matches.ToArray())
			{
				// remove the match unless its internal part is related
				if (!IsInternalCaptureMatchRelated(m.Groups[GroupNameInternal].Value))
				{
					matches.Remove(m);
				}
			}
		}
	}
}
