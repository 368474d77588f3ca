/*
 * Same shape as the pointer-event rule, for the four touch events: three patterns built once in
 * the static constructor catch addEventListener with a quoted touch event name, member assignment
 * such as el.touchstart = f, and a whitespace-preceded name followed by an equals sign.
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
    public class IE10_SCRIPT_EVENTS_002 : JavaScriptRegexRule<IECaptureFile> {

        static string[] TouchEvents = { "touchstart", "touchmove", "touchend", "touchcancel" };

        static List<string> regex = null;
        static IE10_SCRIPT_EVENTS_002() {
            string touchEvents = String.Join("|", TouchEvents);

            string attachTouchEvent = String.Format(@"addEventListener\s*\(\s*[""']({0})[""']\s*\,", touchEvents);
            string memberTouchEvent = String.Format(@"\.\s*({0})\s*=", touchEvents);
            // The name has no right word boundary, but \s*= must follow, so ' touchstartX =' does
            // not match while ' touchend=' does.
            string newOperator = String.Format(@"\s+({0})\s*=", touchEvents);

            regex = new List<string>() { attachTouchEvent, memberTouchEvent, newOperator };
        }

        public IE10_SCRIPT_EVENTS_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regex) {
            // The raw event names, not the patterns, are handed over as pre-filter words together
            // with the SQLFilterAll condition.
            this.PreFilterSqlWords = TouchEvents;
            this.SqlFilterCondition = SqlFilterCondition.SQLFilterAll;
        }
    }
}
