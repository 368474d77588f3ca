/*
 * Flags IE capture files whose content mentions the VML namespace URN. Apart from the single
 * pattern set here, all behaviour comes from WebAppRegexRule.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.OBS
{
    class IE10_OBS_VML_001 : WebAppRegexRule<IECaptureFile>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE10_OBS_VML_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever)
        {
            // Colons are escaped and the hyphens are outside any character class, so the pattern
            // matches the literal text urn:schemas-microsoft-com:vml.
            this.Regexes = new List<string> {@"urn\:schemas-microsoft-com\:vml" };   
        }
        #endregion
    }
}
