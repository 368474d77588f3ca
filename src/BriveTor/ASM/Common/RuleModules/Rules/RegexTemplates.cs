using System;
using System.Linq;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	/// <summary>
	/// Regexes the script rules of the web modules build from the names of the members they look for.
	/// </summary>
	public static class RegexTemplates
	{
		// one member access, in dot or in bracket notation: .name or ["name"] / ['name']
		private const String TemplateMemberAccess = @"(?:\.\s*{0}\b|\[\s*[""']{0}[""']\s*\])";

		/// <summary>
		/// A chain of member accesses on any object: ForMemberAccess("style", "filter") finds x.style.filter.
		/// A name may itself be a regex.
		/// </summary>
		public static String ForMemberAccess(params String[] members)
		{
			// Each member is placed with String.Format, so a member holding a regex with braces
			// such as "a{2}" throws FormatException unless the braces are doubled.
			// ForMemberAccess("style", "filter") gives the dot-or-bracket group for style followed
			// by the one for filter. Whitespace may follow a dot or sit inside brackets, but not
			// come before the next dot or bracket.
			return String.Concat(members.Select(member => String.Format(TemplateMemberAccess, member)).ToArray());
		}

		/// <summary>
		/// A chain of member accesses on the named variable: ForMemberAccessWithVariable("document", "namespaces") finds document.namespaces.
		/// </summary>
		public static String ForMemberAccessWithVariable(String variable, params String[] members)
		{
			// The variable is inserted unescaped, so it is read as a regex. \b requires it to
			// start at a word boundary, and whitespace may sit between it and the first member.
			return @"\b" + variable + @"\s*" + ForMemberAccess(members);
		}
	}
}
