/*
 * Finds script that indexes an attributes collection by number. The pattern goes to the
 * JavaScriptRegexRule base, and FilterFile restricts it to HTML files in IE8 document mode.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;
namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_ATTR_001 : JavaScriptRegexRule<IECaptureFile>
    {
        /// <summary>
        /// The digit run may be empty, so attributes[0], attributes[12] and attributes[] all match.
        /// </summary>
        public IE8_SCRIPT_ATTR_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)


            : base(rule_group, fileRetriever, @"(attributes\[[0-9]*\])")
        {

        }

       
        /// <summary>
        /// True only for HTML files whose IE8Mode is DOCUMENT.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType == FileType.HTML 
                    && file.IE8Mode == Modes.DOCUMENT);
        }

      

    }
}
