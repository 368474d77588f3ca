/*
 * Finds conditional comments in capture files with a single regex, such as "<!--[if lt IE
 * 9]><script src="x.js"></script><![endif]-->". Here "[if lt IE 9]" fills the [if ... IE ...]
 * part, and the greedy .* lets one match run on to the last endif closer it can reach.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;    
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.WebApplicationModules;

    using System.Collections.Generic;

    class IE10_PAGE_COMMENTS_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE10_PAGE_COMMENTS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            this.Regexes = new List<string>() { @"\<\!--\s*\[if[\s\w]+IE[\s\d]*\].*\<s*\!\s*\[\s*endif\s*\]\s*--\s*\>" };            
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }

        protected override bool FilterOutComments()
        {
            return false;
        }
    }
}
