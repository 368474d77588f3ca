/*
 * Flags CSS zoom declarations with a numeric value, plus zoom member access in script, reporting
 * the named "capture" group through the CssRegexRule base.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.RENDER
{
    class FF_CSS_009 : CssRegexRule<CaptureFile>
    {

        const string CssKeywordZoom = "zoom";

        const string NameCaptureGroup = "capture";

        /// <summary>
        /// In "zoom: 1.5;" the capture is "zoom: 1.5"; the number must be followed by ";" or "}",
        /// or reach the end ($) after a %, a space or a digit, so "zoom: normal" never matches.
        /// </summary>
        private static readonly List<string> FindZoomRegexes = new List<string>()
        {
            @"\b(?<capture>zoom\s*:\s*\d*\.?\d+?)\s*(?:[;\}]|(?:[%\s]|(?<=\d))$)",
            RegexTemplates.ForMemberAccess("zoom")
        };

        public FF_CSS_009(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, FindZoomRegexes, NameCaptureGroup)
        {
            this.AnalyseInJavaScript = true;
            this.PreFilterSqlWords = new List<string> { CssKeywordZoom };
        }
    }
}
