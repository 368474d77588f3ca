/*
 * Flags captured script that accesses scopeName or tagUrn by passing one member-access pattern per
 * property to the base rule.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;



namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE10_SCRIPT_DOM_004 : JavaScriptRegexRule<IECaptureFile>
    {
        public IE10_SCRIPT_DOM_004(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, propRegexes)
        {
        }

        /// <summary>
        /// Static and readonly, so the list is filled before the constructor passes it to the base
        /// and the reference cannot be replaced later.
        /// </summary>
        private static readonly List<string> propRegexes =
            new List<string>()
            {
                RegexTemplates.ForMemberAccess("scopeName"), RegexTemplates.ForMemberAccess("tagUrn")
            };
    }
}
