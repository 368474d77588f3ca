/*
 * Defines a regex rule over IECaptureFile content. Its single pattern matches an xml-stylesheet
 * processing instruction, and the constructor passes the rule group and file retriever to the base
 * class.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.XSLT
{
    internal class IE9_XSLT_PROCESS_002 : WebAppRegexRule<IECaptureFile>
    {
        public IE9_XSLT_PROCESS_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            // The lazy .*? ends the match at the first '>' after the name.
            Regexes = new List<string> { "<\\?(?<name>xml-stylesheet).*?>" };
        }
    }
}
