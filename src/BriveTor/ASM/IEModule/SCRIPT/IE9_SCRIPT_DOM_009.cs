/*
 * Looks for script that reads a nonstandard attribute as a property of an element obtained with
 * getElementById. FindMatches replaces the base matching: it parses the text with HtmlAgilityPack,
 * collects attribute names that HtmlUtility.TagNameToAttributes does not list for their tag on
 * elements carrying an id, turns them into two patterns and runs each through CompileRegex over
 * the same text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.Web;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    public class IE9_SCRIPT_DOM_009 : JavaScriptRegexRule<IECaptureFile> {

        private const string CaptureGroupName = "captureGroup";

        public IE9_SCRIPT_DOM_009(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, "", CaptureGroupName) { }

        /// <summary>
        /// Example: with &lt;div id="a" foo="1"&gt; and a div entry lacking foo, both patterns look
        /// for .foo after getElementById, so document.getElementById('a').foo is reported.
        /// </summary>
        protected override List<Match> FindMatches(string text) {
            List<Match> matches = new List<Match>();
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(text);
            List<string> customAttributes = new List<string>();
            //Find the attributes and that are not defined in the Html specification.
            foreach (var node in htmlDoc.DocumentNode.AllNodes()) {
                // Only elements with an id attribute are inspected, but the id value plays no
                // further part; the patterns accept any id.
                if (node.Attributes["id"] != null)
                    customAttributes.AddRange(FindCustomAttributes(node.Name, node.Attributes));
            }
            // Without custom attributes there is nothing to search for, and an empty list is
            // returned.
            if (customAttributes.Count == 0) return matches;
            //Build the atribute's regex for the ie rule.
            var necessaryRegexes = BuildNecessaryRegexes(customAttributes);
            //Search the Rule for the IE.
            foreach (var regex in necessaryRegexes) {
                var capturedRegex = this.CompileRegex(regex);
                matches.AddRange(from Match m in capturedRegex.Matches(text) select m);
            }
            return matches;
        }

        protected override bool FilterFile(IECaptureFile file) {
            return file.FileType != FileType.Script;
        }

        private IEnumerable<string> BuildNecessaryRegexes(List<string> attributes) {
            List<string> listRegex = new List<string>();
            var attributesRegex = string.Join("|", attributes.ToArray());
            // Attribute names go into the alternation as they are; duplicates from several
            // elements only repeat alternatives.
            listRegex.Add(
                string.Format("document\\.getElementById\\(['\"].*?['\"]\\)\\.(?<{0}>({1}))", CaptureGroupName, attributesRegex));
            // Here the captured group spans the variable and the property, e.g. el.foo, while the
            // first pattern captures only foo.
            listRegex.Add(
                string.Format("\\b(?<var>\\w+?)\\s*=\\s*document.getElementById\\(['\"].*?['\"].*?(?<{0}>\\k<var>\\.({1}))", CaptureGroupName, attributesRegex));
            return listRegex;
        }

        private IEnumerable<string> FindCustomAttributes(string tagName, IEnumerable<HtmlAttribute> attributes) {
            List<string> nonStandardAttributes = new List<string>();
            foreach (var attribute in attributes)
                if (IsAttributeCustom(tagName, attribute.Name))
                    nonStandardAttributes.Add(attribute.Name);
            return nonStandardAttributes;
        }

        private bool IsAttributeCustom(string tagName, string attributeName) {

            // Tags missing from the table never count as having custom attributes, so their
            // attributes are ignored.
            return HtmlUtility.TagNameToAttributes.ContainsKey(tagName) && !HtmlUtility.TagNameToAttributes[tagName].Contains(attributeName);
        }
    }
}
