using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Flags script tags whose src is an absolute URL with a scheme, capturing the quoted value.
    /// </summary>
    class FF_SCRIPT_SRC_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_SCRIPT_SRC_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            this.Regexes = new List<string>()
            {
                @"<script[^>]*?src\s*=\s*(?<url>[""'][a-z0-9+.\-]*://[^""']*[""'])"
            };
        }
    }
}
