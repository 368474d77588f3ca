using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
	/// <summary>
	/// Rule detecting direct or indirect access to <c>innerHTML</c> property or <c>text()</c>
	/// method of the element <c>PRE</c> or <c>TEXTAREA</c>.
	/// </summary>
	internal class FF_SCRIPT_DOM_009 : JavaScriptRegexRule<CaptureFile>
	{
		/// <summary>
		/// The id part is optional, so a pre or textarea tag without an id still counts as present
		/// but yields an empty id.
		/// </summary>
		private const string RegExTextareaPreIds = @"<(pre|textarea)(\b.*?\bid\s*=\s*[""'](?<id>.+?)[""'])?.*?/?>";
		private const string TagNamePre = "PRE";
		private const string TagNameTextarea = "TEXTAREA";
		private const string NameGroupElementAccess = "elem";
		private const string NameGroupInternal = "internal";
		private const string NameGroupInnerHtmlAccess = "innerHtml";

		/// <summary>
		/// Ids of all &lt;textarea&gt; and &lt;pre&gt; tags in the currently processed file.
		/// </summary>
		/// <remarks>
		/// The key and the value are the same value because we need both Dictionary and HashSet functionality (fast search).
		/// </remarks>
		private Dictionary<string, string> currentElementIds;
		/// <summary>
		/// Whether a &lt;textarea&gt; or &lt;pre&gt; tags are present in the currently processed file.
		/// </summary>
		private bool tagsPresentInCurrentFile;
		/// <summary>
		/// One compiled instance is reused for every file. IgnoreCase lets PRE and TextArea tags
		/// match too.
		/// </summary>
		private readonly Regex regexTextAreaPreTags = new Regex(RegExTextareaPreIds,
			RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		/// <summary>
		/// Default constructor of a <b>FF_SCRIPT_DOM_009</b> instance.
		/// </summary>
		/// <param name="ruleGroup">Group in which this rule is placed.</param>
		/// <param name="fileRetriever">An object that provides collection of files to search in.</param>
		public FF_SCRIPT_DOM_009(RuleGroup ruleGroup,
			IFileRetriever<CaptureFile> fileRetriever)
			: base(ruleGroup, fileRetriever,
			@"(?:document\.getElementsByTagName\([""'](?<elem>pre|textarea)[""']\)|document\.getElementById\([""'](?<elem>.+?)[""']\))(?<internal>.+?)" +
				@"(?<innerHtml>(?:\b\w*)?\.(?:innerHTML\s*=|text\s*\())",
			NameGroupInnerHtmlAccess)
		{
		}

		/// <summary>
		/// This also rebuilds currentElementIds, which FilterMatches reads, so it must run for a
		/// file before that file's matches are filtered. It returns true when the file has no pre
		/// or textarea tag.
		/// </summary>
		protected override bool FilterFile(CaptureFile file)
		{
			SearchElementIdsInFileText(file.Text);
			return !tagsPresentInCurrentFile;
		}

		/// <summary>
		/// Removes matches that do not match the conditions:
		/// 1) match must contain in its internal garbage group an access relevant value (see IsInternalCaptureMatchRelated() method);
		/// 2) match must access a &lt;pre&gt; or &lt;textarea&gt; element.
		/// </summary>
		/// <param name="matches">Matches to filter from.</param>
		/// <param name="text">Text in which the search was performed.</param>
		protected override void FilterMatches(List<Match> matches, string text)
		{
			// Loop over a copy so that matches can be removed from the original list.
			foreach (Match m in matches.ToArray())
			{
				// Both checks must pass. For example, getElementById('log') is kept only if the
				// internal text is related and the same file declares a pre or textarea with id
				// "log".
				if (!(IsInternalCaptureMatchRelated(m.Groups[NameGroupInternal].Value) &&
				      IsElementAccessValid(m.Groups[NameGroupElementAccess].Value)))
					matches.Remove(m);
			}
		}

		/// <summary>
		/// Searches for the ids of all &lt;textarea&gt; and &lt;pre&gt; tags in the file text.
		/// </summary>
		/// <param name="fileText">Text of the file in which to search.</param>
		private void SearchElementIdsInFileText(string fileText)
		{
			// Any() counts tags with or without an id; only non-empty ids reach the lookup.
			var textAreaPreElements = regexTextAreaPreTags.Matches(fileText).Cast<Match>();
			tagsPresentInCurrentFile = textAreaPreElements.Any();
			// Distinct must come first because ToDictionary throws ArgumentException on duplicate
			// keys. Both use the same case-insensitive comparer, so "Log" and "log" collapse to
			// one key.
			currentElementIds = textAreaPreElements
				.Select(m => m.Groups["id"].Value)
				.Where(id => !string.IsNullOrEmpty(id)).Distinct(System.StringComparer.OrdinalIgnoreCase)
				.ToDictionary(s => s, s => s, System.StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Determines whether the element we access (TEXTAREA and PRE tags, element found using getElementById) exists in this file and thus the match is appropriate.
		/// </summary>
		/// <param name="elementAccessString">Element name (TEXTAREA/PRE) or element id (someIdVariable referencing a &lt;textarea&gt;).</param>
		/// <returns>True if the element is PRE or TEXTAREA, or the element is found in this file.</returns>
		private bool IsElementAccessValid(string elementAccessString)
		{
			// The getElementsByTagName branch captures the tag name itself, which is accepted in
			// any case.
			if (elementAccessString.Equals(TagNamePre, System.StringComparison.OrdinalIgnoreCase) ||
				elementAccessString.Equals(TagNameTextarea, System.StringComparison.OrdinalIgnoreCase))
				return true;
			// The lookup holds ids from the file last passed to FilterFile and ignores case.
			return currentElementIds.ContainsKey(elementAccessString);
		}
	}
}
