using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace BriveTor.ASM.Common.Web.CSSParser
{
    /// <summary>
    /// Reads the style sheets of a page (its style elements and linked sheets) into rules.
    /// </summary>
    public static class CssParser
    {
        /// <summary>
        /// Non-greedy and Singleline, so comments spanning lines are removed without also removing
        /// the text between two comments.
        /// </summary>
        private static readonly Regex _comments = new Regex(@"/\*.*?\*/", RegexOptions.Singleline);
        private static readonly Regex _rules = new Regex(@"(?<selectors>[^{}]+)\{(?<declarations>[^{}]*)\}");

        public static List<StyleSheet> GetStyleSheets(Uri pageUrl, string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            return GetStyleSheets(pageUrl, doc);
        }

        public static List<StyleSheet> GetStyleSheets(Uri pageUrl, HtmlDocument doc)
        {
            List<StyleSheet> sheets = new List<StyleSheet>();

            // SelectNodes returns null, not an empty collection, when nothing matches.
            HtmlNodeCollection styles = doc.DocumentNode.SelectNodes("//style");
            if (styles != null)
            {
                foreach (HtmlNode style in styles)
                {
                    sheets.Add(new StyleSheet { Rules = ParseCssSheet(style.InnerText) });
                }
            }

            // Inline sheets always come before linked ones in the result, whatever their order in
            // the page.
            HtmlNodeCollection links = doc.DocumentNode.SelectNodes("//link[@href]");
            if (links != null)
            {
                foreach (HtmlNode link in links)
                {
                    // Only rel "stylesheet" in any case; "alternate stylesheet" is skipped.
                    if (!string.Equals(link.GetAttributeValue("rel", ""), "stylesheet", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    Uri sheetUrl;
                    if (!Uri.TryCreate(pageUrl, link.GetAttributeValue("href", ""), out sheetUrl))
                    {
                        continue;
                    }
                    string css;
                    try
                    {
                        // Sheets are downloaded one after another, synchronously, with a new
                        // WebClient each.
                        using (WebClient client = new WebClient())
                        {
                            css = client.DownloadString(sheetUrl);
                        }
                    }
                    catch (WebException)
                    {
                        // A sheet that cannot be fetched is skipped; only WebException is caught,
                        // any other exception propagates.
                        continue;
                    }
                    sheets.Add(new StyleSheet { Url = sheetUrl, Rules = ParseCssSheet(css) });
                }
            }
            return sheets;
        }

        /// <summary>
        /// The rules of a style sheet, one per selector of each rule ("a, b { x: y }" gives a rule for a and one for b).
        /// </summary>
        public static List<StyleSheetRule> ParseCssSheet(string css)
        {
            List<StyleSheetRule> rules = new List<StyleSheetRule>();
            // Comments go first, so braces or semicolons inside them cannot split or join rules.
            foreach (Match match in _rules.Matches(_comments.Replace(css, "")))
            {
                List<StyleSheetAttribute> attributes = new List<StyleSheetAttribute>();
                foreach (string declaration in match.Groups["declarations"].Value.Split(';'))
                {
                    int colon = declaration.IndexOf(':');
                    // Declarations without a colon, or with nothing before it, are dropped.
                    if (colon > 0)
                    {
                        attributes.Add(new StyleSheetAttribute
                        {
                            Name = declaration.Substring(0, colon).Trim().ToLowerInvariant(),
                            Value = declaration.Substring(colon + 1).Trim()
                        });
                    }
                }
                // Every selector of the rule gets the same attributes list, so changing one rule's
                // Attributes changes the others.
                foreach (string selector in match.Groups["selectors"].Value.Split(','))
                {
                    string trimmed = selector.Trim();
                    // Empty selectors and at-rules such as @font-face are dropped.
                    if (trimmed.Length > 0 && !trimmed.StartsWith("@"))
                    {
                        rules.Add(new StyleSheetRule { Selector = trimmed, Attributes = attributes });
                    }
                }
            }
            return rules;
        }
    }
}
