/*
 * Flags captured script that reads or handles onreadystatechange or readyState by giving the base
 * rule one member-access pattern per property, while PreFilterSqlWords lists the same two names.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Collections.Generic;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    public class IE11_SCRIPT_LOAD_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string preFilterEvent = "onreadystatechange";
        private const string preFilterProperty = "readyState";

        public IE11_SCRIPT_LOAD_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, regexes)
        {
            PreFilterSqlWords = new List<string>()
                {
                    preFilterEvent, preFilterProperty
                };
        }

        /// <summary>
        /// Static fields are initialized before any constructor body runs, so this list is already
        /// filled when the constructor passes it to the base; all instances share it.
        /// </summary>
        private static List<string> regexes = new List<string>()
             {
             RegexTemplates.ForMemberAccess("onreadystatechange"),
             RegexTemplates.ForMemberAccess("readyState"),    
             };
    }
}
