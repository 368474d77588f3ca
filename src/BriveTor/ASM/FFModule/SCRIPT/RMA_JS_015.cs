using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using System.Collections.Generic;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    /// <summary>
    /// Flags the literal MIME string text/x-scriptlet anywhere in a captured file, using the
    /// WebAppRegexRule base.
    /// </summary>
    class FF_SCRIPT_DHTML_001 : WebAppRegexRule<CaptureFile>
    {
        public FF_SCRIPT_DHTML_001(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            // A plain literal, so it matches in attributes, script strings or body text alike.
            this.Regexes = new List<string>()
            {
                "text/x-scriptlet"
            };
        }
    }
}
