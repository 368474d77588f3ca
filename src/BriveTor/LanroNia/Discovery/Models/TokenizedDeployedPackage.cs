using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery.Models
{
	/// <summary>
	/// A deployed package (as recorded by the service) with its name and manufacturer split into
	/// word tokens, so that discovered applications can be matched against it.
	/// </summary>
	public class TokenizedDeployedPackage
	{
		/// <summary>
		/// "[^\\W_]+" matches runs of letters and digits, which is \w without the underscore, so
		/// "Foo_Bar 2.0" gives "Foo", "Bar", "2", "0".
		/// </summary>
		static Regex token_re = new Regex("[^\\W_]+");

		DeployedPackage _package;

		public TokenizedDeployedPackage(DeployedPackage package)
		{
			Package = package;
		}

		/// <summary>
		/// The deployed package; setting it re-reads the tokens.
		/// </summary>
		public DeployedPackage Package
		{
			get { return _package; }
			set
			{
				// The package must not be null. Both token lists are rebuilt from it on every set,
				// so they always match the package held.
				_package = value;
				TokenizedName = Tokenize(_package.Package);
				TokenizedManufacturer = Tokenize(_package.Manufacturer);
			}
		}

		public List<string> TokenizedName { get; private set; }
		public List<string> TokenizedManufacturer { get; private set; }

		/// <summary>
		/// The distinct words of the text (letters and digits), case ignored.
		/// </summary>
		internal static List<string> Tokenize(string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				return new List<string>();
			}

			// Distinct keeps the first spelling seen, so "Word word" gives just "Word".
			return token_re.Matches(text).Cast<Match>().Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}
	}
}
