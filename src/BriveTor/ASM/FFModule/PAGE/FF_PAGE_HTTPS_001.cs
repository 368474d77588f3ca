using System.Collections.Generic;
using System.Text.RegularExpressions;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.PAGE
{
    /// <summary>
    /// Pages that mix http and https content (as IE8_PAGE_HTTPS_001).
    /// </summary>
    internal class FF_PAGE_HTTPS_001 : WebAppRegexRule<CaptureFile>
    {
        private const string NameGroupHttp = "http";
        private const string NameGroupHttps = "https";

        #region Constructors

        public FF_PAGE_HTTPS_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // Both alternatives use the same group names, so each match fills http and https
            // whichever comes first; both must fall on one line.
            this.Regexes = new List<string>() { @"(?<http>http://).*?(?<https>https://)|(?<https>https://).*?(?<http>http://)" };
        }

        #endregion Constructors

        #region Methods

        protected override bool FilterFile(CaptureFile file)
        {
            return (file.FileType != FileType.Webpage);
        }

        /// <summary>
        /// Reports just the two scheme positions, not the whole span between them, which can be
        /// long.
        /// </summary>
        protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
        {
            List<Capture> captures = new List<Capture>();
            // Null gives an empty list rather than an exception.
            if (matches != null)
            {
                foreach (Match match in matches)
                {
                    captures.Add(match.Groups[NameGroupHttp]);
                    captures.Add(match.Groups[NameGroupHttps]);
                }
            }
            return captures;
        }

        #endregion Methods
    }
}
