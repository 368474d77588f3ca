/*
 * Flags object elements that open another object element before their own closing tag. For
 * example, "<object id="a"><object id="b"></object></object>" is matched whole, together with its
 * trailing closers. The (?!/\>) lookaheads stop a self-closing "<object .../>" from opening or
 * filling a match.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.WebApplicationModules;
    
    using System.Collections.Generic;

    internal class IE7_PAGE_OBJECT_001 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE7_PAGE_OBJECT_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever,@"\<object(?!/\>)(.(?!\</object)(?!/\>))*?\<object.*?(\</object\>\s*)+" )
        {
            this.PreFilterSqlWords = new List<string>() { "object" };
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }
    }
}
