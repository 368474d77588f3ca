/*
 * Flags captured script that uses fireEvent or createEventObject by giving the base rule one
 * member-access pattern for each, and lists the same two names in PreFilterSqlWords.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;


namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE11_SCRIPT_EVENTS_003 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string preFilterFire = "fireEvent";
        private const string preFilterCreate = "createEventObject";

        public IE11_SCRIPT_EVENTS_003(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, regexes)
        {
            // Each pattern's member name appears here too, so add a word whenever a pattern is
            // added to keep the two lists in step.
            PreFilterSqlWords = new List<string>()
                {
                   preFilterFire, preFilterCreate
                };
        }

        private static List<string> regexes = new List<string>()
                {
                    RegexTemplates.ForMemberAccess("fireEvent"),
                    RegexTemplates.ForMemberAccess("createEventObject")
                };
    }
}
