using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.OBS
{
    /// <summary>
    /// Links over the telnet and gopher protocols in pages (as IE7_OBS_PROTO_001).
    /// </summary>
    internal class FF_OBS_PROTO_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_OBS_PROTO_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>() { @"(telnet|gopher)://(?:.*)\.(?:.*)" };
        }

        /// <summary>
        /// True excludes the file, so only webpages are scanned.
        /// </summary>
        protected override bool FilterFile(CaptureFile file)
        {
            return (file.FileType != FileType.Webpage);
        }
    }
}
