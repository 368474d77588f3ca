using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.PAGE
{
    /// <summary>
    /// Inline frames sized to 100% height (as IE9_PAGE_FRAME_001).
    /// </summary>
    internal class FF_PAGE_FRAME_001 : WebAppRegexRule<CaptureFile>
    {
        #region Constructors

        public FF_PAGE_FRAME_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // An IFRAME with height:100% later on the same line, e.g. <IFRAME
            // style="height:100%">; without Singleline the match cannot span lines.
            this.Regexes = new List<string>() { @"\<IFRAME.*?height\s*:\s*100%.*?\>" };
        }

        #endregion Constructors

        #region Methods

        protected override bool FilterFile(CaptureFile file)
        {
            // True excludes the file, so only webpages are scanned.
            return (file.FileType != FileType.Webpage);
        }

        #endregion Methods
    }
}
