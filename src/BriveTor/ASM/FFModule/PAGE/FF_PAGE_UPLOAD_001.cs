using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.PAGE
{
    /// <summary>
    /// File upload inputs in pages (as IE8_PAGE_UPLOAD_001).
    /// </summary>
    internal class FF_PAGE_UPLOAD_001 : WebAppRegexRule<CaptureFile>
    {
        #region Constructors

        public FF_PAGE_UPLOAD_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // An input tag with a quoted type containing "file" on the same line, e.g. <input
            // type="file">.
            this.Regexes = new List<string>() { @"\<input.*?(type\s*=\s*?[""'].*?file.*?[""'])" };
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
