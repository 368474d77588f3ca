/*
 * Reports Scripting.FileSystemObject in script while excluding occurrences inside <% ... %>
 * server-side blocks, by running two patterns and reconciling their matches in FilterMatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_FSO_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_SCRIPT_FSO_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever) : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>()
            {
                @"(?<pure>Scripting\.FileSystemObject)",
                @"(?<=\<%).*(?<serverSide>Scripting\.FileSystemObject).*(?=\%>)"
            };
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
           // Match derives from Capture, so these casts only widen the element type for
           // CaptureComparer.
           var serverSide = matches.Where(m => m.Groups["serverSide"].Success).OfType<Capture>();
           var pureJs = matches.Where(m => m.Groups["pure"].Success).OfType<Capture>();
           // Whether a pure match counts as server-side is decided by CaptureComparer; ToList
           // forces both lazy queries before matches is cleared, which they would otherwise read
           // empty.
           var jsMatches = pureJs.Where(pureMatch => !serverSide.Contains(pureMatch, new CaptureComparer()))
            .OfType<Match>().ToList();
           // Only "pure" matches remain; server-side matches serve solely for exclusion.
           matches.Clear();
           matches.AddRange(jsMatches);
        }

     }
}
