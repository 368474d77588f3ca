/*
 * GetSnippetsForAnalysis picks which parts of a parsed page the WebPageRegexRule patterns are run
 * against. Here that is the CSS from style tags and style attributes. When AnalyseInJavaScript is
 * set, every JavaScript snippet the parser finds is added as well.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	public class CssRegexRule<T>: WebPageRegexRule<T> where T : CaptureFile
	{
		protected CssRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, List<String> cssRegexes): base(ruleGroup, fileRetriever, cssRegexes, null) { }
		protected CssRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String cssRegex): base(ruleGroup, fileRetriever, cssRegex, null) { }
		
		protected CssRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String cssRegex, String captureGroupName): 
			base(ruleGroup, fileRetriever, cssRegex, captureGroupName) { }
		protected CssRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, List<String> cssRegexes, String captureGroupName):
			base(ruleGroup, fileRetriever, cssRegexes, captureGroupName) { }
	
		/// <summary>
		/// A bool auto-property starts as false, so only CSS is searched unless a subclass sets it.
		/// </summary>
		protected Boolean AnalyseInJavaScript
		{
			get;
			set;
		}

		protected override List<String> GetSnippetsForAnalysis(WebPageParser parser)
		{
			var snippets = parser.GetCssSnippets();

			if (AnalyseInJavaScript)
			{
				// The JavaScript snippets are appended after the CSS ones, into the same list the
				// parser returned.
				snippets.AddRange(parser.GetJavaScriptSnippets());
			}

			return snippets;
		}
	}
}
