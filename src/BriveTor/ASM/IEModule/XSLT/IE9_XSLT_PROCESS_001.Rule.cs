/*
 * Flags XSL files whose xsl:stylesheet opening tag contains the namespace text given in the
 * pattern, capturing that text in the group named namespace.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.XSLT
{
    class IE9_XSLT_PROCESS_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE9_XSLT_PROCESS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            Regexes = new System.Collections.Generic.List<string>{
                        @"<xsl:stylesheet.*?(?<namespace>http://www.w3.org/TR/WD-xsl).*?>" };
        }


        protected override bool FilterFile(IECaptureFile file)
        {
            // The extension check ignores case, so Report.XSLT passes while page.xml is rejected.
            // Only the end of the name counts, so a name like style.xsl.bak is rejected.
            if (file.FileName.EndsWith(".xsl", StringComparison.OrdinalIgnoreCase) ==true ||
                file.FileName.EndsWith(".xslt", StringComparison.OrdinalIgnoreCase)==true)
                {
                return true;
            }
            return false;
        }

    }
}
