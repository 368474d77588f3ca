/*
 * Flags script that sets innerHTML or calls text( on a pre or textarea element, reached either by
 * tag name or by an id that such a tag carries in the same file. FilterFile scans the file for pre
 * and textarea tags and records whether any exist and which ids they carry. FilterMatches then
 * drops matches whose internal text fails the inherited relatedness check, or whose element is
 * neither one of those tag names nor a recorded id. The ids live in instance fields, so they
 * describe only the file last passed to FilterFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_DOM_003 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// The id group is optional, so "&lt;pre&gt;" counts as a tag but adds no id, while
        /// '&lt;textarea id="notes"&gt;' yields notes.
        /// </summary>
        private const string RegExTextareaPreIds = @"<(pre|textarea)(\b.*?\bid\s*=\s*[""'](?<id>.+?)[""'])?.*?/?>";
        private const string TagNamePre = "PRE";
        private const string TagNameTextarea = "TEXTAREA";
        private const string NameGroupElementAccess = "elem";
        private const string NameGroupInternal = "internal";
        private const string NameGroupInnerHtmlAccess = "innerHtml";

        private readonly Regex regexTextAreaPreTags = new Regex(RegExTextareaPreIds, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// Keys are compared case-insensitively, and the whole dictionary is replaced on every
        /// FilterFile call.
        /// </summary>
        private Dictionary<string, string> currentElementIds;

        private bool tagsPresentInCurrentFile;

        public IE9_SCRIPT_DOM_003(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, @"(?:document\.getElementsByTagName\([""'](?<elem>pre|textarea)[""']\)|document\.getElementById\([""'](?<elem>.+?)[""']\))" +
                                     @"(?<internal>.+?)" +
                                     @"(?<innerHtml>(?:\b\w*)?\.(?:innerHTML\s*=|text\s*\())", NameGroupInnerHtmlAccess)
        {
        }

        /// <summary>
        /// Returns true when the file has no pre or textarea tag. The scan also refreshes the ids
        /// that FilterMatches reads.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            SearchElementIdsInFileText(file.Text);
            return !this.tagsPresentInCurrentFile;
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            foreach (Match match in matches.ToArray())
            {
                if (!base.IsInternalCaptureMatchRelated(match.Groups[NameGroupInternal].Value) 
                    || !IsElementAccessValid(match.Groups[NameGroupElementAccess].Value))
                {
                    matches.Remove(match);
                }
            }
        }

        private void SearchElementIdsInFileText(string fileText)
        {
            var matches = this.regexTextAreaPreTags.Matches(fileText)
                .Cast<Match>();

            // A tag with no id still counts here, even though it adds nothing to the id set.
            this.tagsPresentInCurrentFile = matches.Any();

            // Distinct runs with the same comparer first because ToDictionary throws on duplicate
            // keys, for example the ids Notes and notes.
            this.currentElementIds
                = matches
                    .Select(m => m.Groups["id"].Value)
                    .Where(id => !String.IsNullOrEmpty(id))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(s => s, StringComparer.OrdinalIgnoreCase);
        }        
        
        private bool IsElementAccessValid(string elementAccessString)
        {
            // Tag-name access always passes, because FilterFile has already confirmed that such
            // tags exist.
            if (elementAccessString.Equals(IE9_SCRIPT_DOM_003.TagNamePre, StringComparison.OrdinalIgnoreCase) ||
                elementAccessString.Equals(IE9_SCRIPT_DOM_003.TagNameTextarea, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // For example, with '<pre id="Log">' in the file, getElementById('log') passes, while
            // an id found only on a div does not.
            return this.currentElementIds.ContainsKey(elementAccessString);
        }

        
    }
}
