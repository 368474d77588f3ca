/*
 * Flags script that uses the prefixed pointer events, either attached through addEventListener
 * with a quoted event name or assigned as a member or bare name followed by an equals sign. The
 * static constructor builds the three patterns once, and every instance passes them to the base
 * rule along with the event names as pre-filter words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.spt;

namespace BriveTor.ASM.IEModule.SCRIPT {
    public class IE10_SCRIPT_EVENTS_001 : JavaScriptRegexRule<IECaptureFile> {

        static string[] PointerEvents = { "MSPointerDown", "MSPointerMove", "MSPointerUp", "MSPointerOver", "MSPointerOut" };

        static List<string> regex = null;
        static IE10_SCRIPT_EVENTS_001() {
            string pointerEvents = String.Join("|", PointerEvents);

            // Example: this matches addEventListener('MSPointerDown', only when a comma follows
            // the closing quote; the third pattern needs whitespace right before the name, so a
            // name at the very start of the text does not match it.
            string attachPointerEvent = String.Format(@"addEventListener\s*\(\s*[""']({0})[""']\s*\,", pointerEvents);
            string memberPointerEvent = String.Format(@"\.\s*({0})\s*=", pointerEvents);
            string newOperator = String.Format(@"\s+({0})\s*=", pointerEvents);

            regex = new List<string>() { attachPointerEvent, memberPointerEvent, newOperator };
        }

        /// <summary>
        /// C# runs the static constructor before this base call, so regex is already filled when it
        /// reaches the base constructor.
        /// </summary>
        public IE10_SCRIPT_EVENTS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regex) {
            this.PreFilterSqlWords = PointerEvents;
            this.SqlFilterCondition = SqlFilterCondition.SQLFilterAll;
        }
    }
}
