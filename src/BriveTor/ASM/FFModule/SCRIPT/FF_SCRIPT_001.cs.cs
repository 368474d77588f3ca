/*
 * Flags getAttribute or setAttribute calls in JavaScript whose first argument is the quoted string
 * classname.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    internal class FF_SCRIPT_CLASS_001 : JavaScriptRegexRule<CaptureFile>
    {
        #region Constructors

        /// <summary>
        /// The class "[g|s]" also admits a literal '|' before "etattribute".
        /// </summary>
        public FF_SCRIPT_CLASS_001(RuleGroup ruleGroup,  IFileRetriever<CaptureFile> fileRetriever) 
            : base(ruleGroup, fileRetriever, "[g|s]etattribute\\(\\s*['\"]\\s*?classname\\s*?['\"].*?\\s") 
        {
        }

        #endregion Constructors
    }
}
