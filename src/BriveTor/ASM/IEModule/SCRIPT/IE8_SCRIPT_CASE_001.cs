/*
 * Flags getElementById calls in HTML files rendered in IE8 standards mode whose argument does not
 * exactly match an element id on the same page. FilterMatches scans the page for id and name
 * attributes and stores those matches in fields. It keeps only the calls that match a name
 * attribute in any case, or that match an id whose spelling differs only in case. GetCaptures
 * later reads the stored lists, so FilterMatches must run first on the same text. For each kept
 * call, GetCaptures returns the argument together with every id or name value that is equal to it
 * when case is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using HtmlAgilityPack;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    internal class IE8_SCRIPT_CASE_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private List<Match> currentHtmlElementIds;
        private List<Match> currentHtmlElementNames;

        private Regex regexElementIds;
        private Regex regexElementNames;

        /// <summary>
        /// IgnoreCase lets the attribute patterns also match upper-case ID= and NAME=.
        /// </summary>
        private RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline;

        public IE8_SCRIPT_CASE_001(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup,
          IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, new List<string>() {@"getElementById\([""'](?<idName>.+?)[""']\)"})
        {
            regexElementIds = new Regex("<\\w+\\b[^>]*?\\bid\\s*=\\s*[\"'](?<id>.+?)[\"'].*?/?>", regexOptions);
            regexElementNames = new Regex("<\\w+\\b[^>]*?\\bname\\s*=\\s*[\"'](?<name>.+?)[\"'].*?/?>", regexOptions);
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return file.FileType == FileType.HTML && file.IE8Mode == Modes.Standards;
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            currentHtmlElementIds = regexElementIds.Matches(text).Cast<Match>().ToList();
            currentHtmlElementNames = regexElementNames.Matches(text).Cast<Match>().ToList();

            var idsDictionary = GetElementIdsFromMatches();
            var namesDictionary = GetElementNamesFromMatches();

            // ToArray copies the list so that matches can be removed while it is being looped
            // over.
            foreach (var match in matches.ToArray())
            {
                string matchValue = match.Groups["idName"].Value;
                // If any name attribute is equal ignoring case, the call is kept; for example,
                // getElementById('q') is kept on a page with name="Q".
                if (!namesDictionary.ContainsKey(matchValue))
                {
                    // With no name match, the call is dropped when no id matches ignoring case, or
                    // when the stored id has exactly the same spelling. For example, 'Foo' against
                    // id="foo" finds "foo", which differs in case, so the call is kept; against
                    // id="Foo" it is removed.
                    if (!idsDictionary.ContainsKey(matchValue) || String.Equals(idsDictionary[matchValue], matchValue, StringComparison.InvariantCulture))
                    {
                        matches.Remove(match);
                    }
                }
            }
        }
        
        protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
        {
            var list = new List<Capture>();
            if (matches != null)
            {
                foreach (var match in matches)
                {
                    var getterCapture = match.Groups["idName"];
                    list.Add(getterCapture);

                    list.AddRange(GetValueCaptures(getterCapture));
                }
            }
            return list;
        }

        private Dictionary<string, string> GetElementIdsFromMatches()
        {
            IEnumerable<string> elementIds = currentHtmlElementIds.Select(m => m.Groups["id"].Value);
            // Keys ignore case, so only the first spelling of each id is stored; on a page with
            // id="a" followed by id="A", lookups compare against "a".
            var ret = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var elementId in elementIds)
            {
                if (!ret.ContainsKey(elementId))
                {
                    ret[elementId] = elementId;
                }
            }
            return ret;
        }

        private Dictionary<string, string> GetElementNamesFromMatches()
        {
            IEnumerable<string> elementNames = currentHtmlElementNames.Select(m => m.Groups["name"].Value);
            var ret = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var name in elementNames)
            {
                if (!ret.ContainsKey(name))
                {
                    ret[name] = name;
                }
            }
            return ret;
        }

        private IEnumerable<Capture> GetValueCaptures(Capture getterCapture)
        {
            // Case is ignored here, so every id and name value that differs from the argument only
            // in case is returned with it.
            return
                    currentHtmlElementIds.Select(m => m.Groups["id"]).Where(c => string.Equals(c.Value, getterCapture.Value, StringComparison.InvariantCultureIgnoreCase)).
                    Concat(currentHtmlElementNames.Select(m => m.Groups["name"]).Where(c => string.Equals(c.Value, getterCapture.Value, StringComparison.InvariantCultureIgnoreCase)));
        }
    }
}
