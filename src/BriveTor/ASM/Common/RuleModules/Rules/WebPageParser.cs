/*
 * Parses a page's HTML once with HtmlAgilityPack and pulls out script and style text for regex
 * rules. Both public methods collect the inner text of every element with the given tag name. They
 * also take the values of the listed attributes on any element and drop empty strings. The
 * JavaScript list also adds the code after a "javascript:" prefix in anchor href values. Tag and
 * attribute names are compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
	public class WebPageParser
	{
		private const string	NameScriptTag = "script";	
		private const String	NameStyleTag = "style";

		private const String	NameStyleAttribute = "style";
		
		private const String	NameAnchorTag = "a";
		private const String	NameHrefAttribute = "href";	
		private const String	NameInlineJavaScript = "javascript:";
		
		private static readonly String[] NameEventAttributes = new String[]
		{
			"onabort", "onblur", "onchange", "onclick", "ondblclick", "onerror", "onfocus", "onkeydown", "onkeypress", 
			"onkeyup", "onload", "onmousedown", "onmousemove", "onmouseout", "onmouseover", "onmouseup", "onreset", 
			"onresize", "onselect", "onsubmit", "onunload"
		};

		private HtmlDocument document;

		public WebPageParser(String webPageHtml)
		{
			// Null or empty HTML throws ArgumentException, so callers must handle blank page text
			// first.
			if (String.IsNullOrEmpty(webPageHtml))
			{
				throw new ArgumentException("webPageHtml");
			}

			document = new HtmlDocument();
			document.LoadHtml(webPageHtml);
		}

		public List<String> GetJavaScriptSnippets()
		{
			// Order is script tag bodies, then event attribute values, then anchor code.
			return GetWebPageSnippets(NameScriptTag, NameEventAttributes)
				.Concat(GetJavaScriptSnippetsFromAnchors())
				.ToList();
		}

		public List<String> GetCssSnippets()
		{
			return GetWebPageSnippets(NameStyleTag, NameStyleAttribute);
		}

		private List<String> GetWebPageSnippets(String snippetTagName, params String[] snippetAttributeNames)
		{
			var tags = from n in document.DocumentNode.DescendantNodes()
					   where n.Name.Equals(snippetTagName, StringComparison.OrdinalIgnoreCase)
					   select n.InnerText;

			// The dictionary serves only as a case-insensitive set of names; a name passed twice
			// in one call would make ToDictionary throw.
			var snippetAttributes = snippetAttributeNames.ToDictionary(ea => ea, StringComparer.OrdinalIgnoreCase);

			var attributes = from n in document.DocumentNode.DescendantNodes()
							 from a in n.Attributes
							 where snippetAttributes.ContainsKey(a.Name)
							 select a.Value;

			// Tag texts come first, then attribute values in document order; whitespace-only
			// strings are kept.
			return tags.Concat(attributes)
					   .Where(s => !String.IsNullOrEmpty(s))
					   .ToList();
		}

		private List<String> GetJavaScriptSnippetsFromAnchors()
		{
			// Example: href="  javascript:doIt()" yields "doIt()". Leading spaces are trimmed
			// before the prefix test. Unlike the other snippets, href="javascript:" yields an
			// empty string that is kept.
			var javascripts = (from n in document.DocumentNode.DescendantNodes()
							   where n.Name.Equals(NameAnchorTag, StringComparison.OrdinalIgnoreCase)
							   from a in n.Attributes
							   where a.Name.Equals(NameHrefAttribute, StringComparison.OrdinalIgnoreCase)
							   where a.Value.TrimStart().StartsWith(NameInlineJavaScript, StringComparison.OrdinalIgnoreCase)
							   select a.Value.TrimStart().Substring(NameInlineJavaScript.Length));

			return javascripts.ToList();
		}
	}
}
