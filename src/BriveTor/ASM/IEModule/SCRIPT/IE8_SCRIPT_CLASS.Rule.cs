/*
 * Flags files whose content matches a setattribute or getattribute call whose quoted first
 * argument is classname.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_CLASS_001 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE8_SCRIPT_CLASS_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever) 
            : base(rule_group, fileRetriever, @"[g|s]etattribute\(\s*['""]\s*?classname\s*?['""].*?\s") { }
      
        /// <summary>
        /// Both conditions must hold: FilterFile returns false for non-HTML files and for files
        /// whose IE8Mode is anything other than Modes.IE8.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return file.FileType == FileType.HTML && file.IE8Mode == Modes.IE8;
        }


    }
}
