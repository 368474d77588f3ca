/*
 * Reports JavaScript library versions older than a supported version. FilterMatches removes each
 * match whose version text parses with System.Version and is at or above supportedVersion. What
 * remains are older versions and text that is not a valid version. GetCaptures then reports the
 * version group, or the whole match when versionGroup is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	using Version = System.Version;

	public class LibRegexRule<T>: WebAppRegexRule<T> where T : CaptureFile
	{
		protected const String	VersionRegexCaptureGroupName = "ver";

		private String			versionGroup;
		private Version			supportedVersion;
	
		/// <summary>
		/// supportedVersion must parse with System.Version, for example "1.9.1"; otherwise the
		/// constructor throws.
		/// </summary>
		protected LibRegexRule(RuleGroup ruleGroup, IFileRetriever<T> fileRetriever, String supportedVersion, String versionGroup = "ver"): 
			base(ruleGroup, fileRetriever)
		{
			this.supportedVersion = new Version(supportedVersion);
			this.versionGroup = versionGroup;
		}

		/// <summary>
		/// Filter out files which are not JavaScript.
		/// </summary>
		protected override Boolean	FilterFile(T file)
		{
			// Returns true for files to skip. The check is case-sensitive, so "app.JS" is skipped
			// along with non-script files.
			return !file.FileName.EndsWith(".js");
		}

		protected override void FilterMatches(List<Match> matches, String text)
		{
			// Loop on all matches, remove matches which are above or equal to the supported version.
			foreach (var match in matches.ToArray())
			{
				if (SupportedVersionMatched(match))
				{
					// Removing inside the loop works because it walks a ToArray copy, not the list
					// itself.
					matches.Remove(match);
				}
			}
		}

		protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
		{
			return matches.Select((Match m) =>
			{
				if (!String.IsNullOrEmpty(versionGroup))
				{
					return m.Groups[versionGroup];
				}
				else
				{
					return (Capture) m;
				}
			});
		}

		protected virtual String GetCurrentVersion(Match versionMatch)
		{
			if (!String.IsNullOrEmpty(versionGroup))
			{
				return versionMatch.Groups[versionGroup].Value;
			}
			else
			{
				return versionMatch.Value;
			}
		}
		
		private Boolean SupportedVersionMatched(Match versionMatch)
		{
			String CurrentVersion = GetCurrentVersion(versionMatch);
			Version	version = null;

			try
			{
				// Text that fails to parse, such as "1.x" or a lone "3" (Version needs at least
				// major.minor), keeps its match.
				version = new Version(CurrentVersion);
			}
			catch(Exception)
			{
				// Ignore the version
				return false;
			}
			
			// Example: with supported 2.1.0, "2.0.3" gives false and the match stays. "2.1" also
			// stays, because its Build is -1, so 2.1 compares below 2.1.0.
			return (supportedVersion <= version);
		}
	}
}
