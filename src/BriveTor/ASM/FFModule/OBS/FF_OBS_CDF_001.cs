using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.OBS
{
    /// <summary>
    /// Links to Channel Definition Format (.cdf) files (as IE7_OBS_CDF_001).
    /// </summary>
    internal class FF_OBS_CDF_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_OBS_CDF_001(RuleGroup rule_group, IFileRetriever<CaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // An href whose quoted value ends in .cdf, e.g. href="feeds/news.cdf"; values with
            // spaces or query strings do not match.
            this.Regexes = new List<string>() { @"\bhref\b\s*=\s*[""']\s*[\w/:.\-]+\.cdf\s*[""']" };
            // The pre-filter word mirrors the extension the regex requires.
            this.PreFilterSqlWords = new List<string>() { "cdf" };
        }
    }
}
