/*
 * Flags XML data islands in capture files, each an "<xml ...>" element through its "</xml>"
 * closer, and tags the rule with InternetExplorerVersion(10). Both quantifiers are lazy, so "<xml
 * id="d"><r/></xml><xml id="e"></xml>" yields two matches rather than one spanning both.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.WebApplicationModules;

    using System.Collections.Generic;

    [InternetExplorerVersion(10)]    
    class IE10_PAGE_XML_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE10_PAGE_XML_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {            
            this.Regexes = new List<string>(){@"\<xml.*?\>.*?\</xml\s*?\>"};
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }
    }

    class InternetExplorerVersionAttribute : System.Attribute
    {
        public InternetExplorerVersionAttribute(int i)
        {
        }
    }
}
