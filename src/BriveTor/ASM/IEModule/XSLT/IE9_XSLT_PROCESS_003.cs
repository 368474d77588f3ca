/*
 * Defines a regex rule over IECaptureFile content that matches an xsl:output element declaring
 * method="xml". It also overrides the file filter, deciding by file-name extension.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.XSLT
{
    internal class IE9_XSLT_PROCESS_003 : WebAppRegexRule<IECaptureFile>
    {
        public IE9_XSLT_PROCESS_003(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            // The group method captures the attribute. Spaces are allowed around '=', and the
            // value must be double-quoted.
            Regexes = new List<string> { "<xsl:output.*?(?<method>method\\s*=\\s*\"xml\").*?>" };
        }
        
        protected override bool FilterFile(IECaptureFile file)
        {
            // The comparison ignores case, so a.XSLT gives false and page.html gives true.
            if (!file.FileName.EndsWith(".xsl", StringComparison.OrdinalIgnoreCase) &&
                !file.FileName.EndsWith(".xslt", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }
    }
}
