/*
 * Points web page regex matching at JavaScript only: each script tag body, event-handler attribute
 * value and javascript: anchor link the parser extracts. IsInternalCaptureMatchRelated is a helper
 * for subclasses. It rejects an inner capture that declares a function or spans too many lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	public class JavaScriptRegexRule<T> : WebPageRegexRule<T> where T : CaptureFile
	{
		/// <summary>
		/// Matches the word function, optional name characters and an opening parenthesis, such as
		/// "function foo(" or "function (".
		/// </summary>
		private const String			RegexJavaScriptInvalidInternalCapture	= @"\bfunction\b\s*\w*?\(";
		private const Int32				MaxLineCountInInternalCaptures			= 20;
		private static Regex			invalidInternalCaptureRegex				= new Regex(RegexJavaScriptInvalidInternalCapture, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

		protected JavaScriptRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, List<String> regexes)
			: base(ruleGroup, fileRetriever, regexes, null) { }

		protected JavaScriptRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String regex)
			: this(ruleGroup, fileRetriever, regex, null) { }

		protected JavaScriptRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String regex, String captureGroupName)
			: base(ruleGroup, fileRetriever, regex, captureGroupName) { }

		protected JavaScriptRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, List<String> regexes, String captureGroupName)
			: base(ruleGroup, fileRetriever, regexes, captureGroupName) { }

		protected override List<String> GetSnippetsForAnalysis(WebPageParser parser)
		{
			return parser.GetJavaScriptSnippets();
		}

		protected Boolean IsInternalCaptureMatchRelated(String internalCapture)
		{
			// Any function declaration inside the capture makes it count as unrelated, wherever it
			// appears.
			if (invalidInternalCaptureRegex.IsMatch(internalCapture))
			{
				return false;
			}

			// The split is on CRLF, LF or CR, so the piece count is line breaks plus one. A
			// capture with 20 line breaks gives 21 pieces and is rejected, while 19 breaks (20
			// lines) passes.
			if (Regex.Split(internalCapture, "\r?\n|\r").Count() > MaxLineCountInInternalCaptures)
			{
				return false;
			}

			return true;
		}
	}
}
