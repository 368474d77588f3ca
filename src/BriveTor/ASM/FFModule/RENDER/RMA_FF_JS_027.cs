/*
 * Flags any property whose name starts with "-ms-", in CSS declarations and in script member
 * access, reporting only the property name.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.RENDER
{
    class FF_CSS_010 : CssRegexRule<CaptureFile>
    {
        /// <summary>
        /// For "-ms-transform: rotate(7deg);" the capture holds "-ms-transform"; the value must
        /// close with ";" or "}" or end on a quote, bracket, space or word character.
        /// </summary>
        private static readonly List<string> MsProperties = new List<string>()
        {
            @"(?<capture>-ms-[\w-]+)\s*:.*?(?:[;\}]|[""'\)\s\w]$)",
            RegexTemplates.ForMemberAccess(@"-ms-[\w-]+")
        };

        const string NameCaptureGroup = "capture";

        public FF_CSS_010(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, MsProperties, NameCaptureGroup)
        {
            this.AnalyseInJavaScript = true;
            // "-ms" is a prefix of every name the first pattern can report.
            this.PreFilterSqlWords = new List<string> { "-ms" };
        }
    }
}
