/*
 * Base for rules that run regular expressions over selected snippets of a web page rather than the
 * whole file. The constructor copies the patterns and passes them to the Regexes property of
 * WebAppRegexRule. Each pattern is first wrapped in a named group when no capture group name is
 * given. Subclasses choose the snippets through GetSnippetsForAnalysis. GetCaptures reports, for
 * each match, the captures of the chosen group, or of the whole match when that group did not take
 * part.
 */
using System;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Linq;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	public abstract class WebPageRegexRule<T>: WebAppRegexRule<T>
		where T : CaptureFile
	{
		/// <summary>
		/// Example: pattern "eval\(" becomes "(?&lt;captureGroup&gt;eval\()", so every match
		/// carries a group named captureGroup.
		/// </summary>
		private const String TemplateDefaultGroup = @"(?<{0}>{1})";
		private const String NameDefaultGroup		= @"captureGroup";
		
		private readonly List<String> regexes;
		private readonly String captureGroupName;
	
		protected abstract List<String> GetSnippetsForAnalysis(WebPageParser parser);

		protected WebPageRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String regex, String captureGroupName):
			this(ruleGroup, fileRetriever, new List<String>{ regex }, captureGroupName) { }

		protected WebPageRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, List<String> regexes, String captureGroupName):
			base(ruleGroup, fileRetriever)
		{
			// Copying keeps later changes to the caller's list from affecting this rule.
			this.regexes = new List<String>(regexes);
			this.captureGroupName = captureGroupName;

			CompileRegexes();	
		}

		protected override List<Match> FindMatches(ICaptureFile captureFile)
		{
			return FindMatches(captureFile.Text);
		}	

		protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
		{
			return (matches == null)? 
				Enumerable.Empty<Capture>() : matches.SelectMany(m => GetMatchCapturedGroup(m).Captures.OfType<Capture>());
		}

		protected Regex CompileRegex(String regexString)
		{
			return new Regex(regexString, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		}

		private void CompileRegexes()
		{
			Regexes = regexes.Select(BuildRegex).ToList();
		}

		private String BuildRegex(String regex)
		{
			// A caller-supplied group name leaves the pattern as is, so the pattern must define
			// that group itself. Otherwise GetMatchCapturedGroup falls back to the whole match.
			if (captureGroupName == null)
			{
				regex = String.Format(TemplateDefaultGroup, NameDefaultGroup, regex);
			}

			return regex;
		}

		private Group GetMatchCapturedGroup(Match match)
		{
			var group = match.Groups[captureGroupName ?? NameDefaultGroup];

			// A group that is absent from the pattern or did not participate has Success false;
			// group 0 is the full match text.
			if (!group.Success)
			{
				group = match.Groups[0];
			}

			return group;
		}
		
		private List<Match> FindMatchesInWebPage(String text)
		{
			var parser = new WebPageParser(text);
			var snippets = GetSnippetsForAnalysis(parser);

			// Each compiled regex is run over every snippet, giving matches in regex order, then
			// snippet order.
			var matches = (from regex in CompiledRegexes
						   from snippet in snippets
						   from Match match in regex.Matches(snippet)
						   select match).ToList();

			return matches;
		}
	}
}
