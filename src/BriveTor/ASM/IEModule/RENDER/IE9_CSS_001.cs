/*
 * Reports script that assigns a style sheet's title through document.styleSheets, either directly
 * as document.styleSheets[0].title = "x" or through a variable first set from
 * document.styleSheets[n].
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.RENDER
{
    internal class IE9_CSS_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string GroupNameVarAccess = "varAccess";

        /// <summary>
        /// Both patterns end in =[^=], so comparisons such as title == "x" are not reported. The
        /// second pattern accepts only a one-digit index and reports the v.title part through
        /// varAccess.
        /// </summary>
        public IE9_CSS_001(
            RuleGroup ruleGroup,
            IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever,
            new List<string>
            {
                @"(?<varAccessor>document(\.styleSheets|\[[""']styleSheets[""']\])\[[\d]*\](\.title|\[[""']title[""']\]))\s*=[^=]",
                @"\b(?<var>\w+?)\s*=\s*document(\.styleSheets|\[""styleSheets""\])\[\d\](?<internal>.*?)(?<varAccess>\k<var>.title)\s*=[^=]"
            }, 
            GroupNameVarAccess)
        {}
    }
}
