/*
 * Flags an input element created in script, read through its value property and later given type
 * radio, then prunes matches by examining the script text between those three steps.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.FFModule.SCRIPT
{
    class FF_SCRIPT_DOM_004 : JavaScriptRegexRule<CaptureFile>
    {
        const string GroupNameVarAccess = "varAccess";
        const string GroupNameInternal1 = "internal1";
        const string GroupNameInternal2 = "internal2";

        /// <summary>
        /// For "r = document.createElement('input'); x = r.value; r.type = 'radio'" the groups hold
        /// var "r", internal1 "; x = ", varAccess "r.value" and internal2 "; "; varAccess is the
        /// group handed to the base.
        /// </summary>
        public FF_SCRIPT_DOM_004(RuleGroup ruleGroup, IFileRetriever<CaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever,
            @"\b(?<var>\w+?)\s*=\s*document\.createElement\([""']input[""']\)(?<internal1>.*?)(?<varAccess>\k<var>.value)(?<internal2>.*?)(?:\k<var>\.(?:type\s*=\s*[""']radio[""']|setAttribute\([""']type[""'],\s*[""']radio[""']\)))", GroupNameVarAccess)
        {
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Iterates over a copy because removing from a List<T> while enumerating it throws
            // InvalidOperationException.
            foreach (Match m in matches.ToArray())
            {
                // A match survives only when IsInternalCaptureMatchRelated accepts both gaps,
                // before and after the value read.
                if (!IsInternalCaptureMatchRelated(m.Groups[GroupNameInternal1].Value) || !IsInternalCaptureMatchRelated(m.Groups[GroupNameInternal2].Value))
                {
                    matches.Remove(m);
                }
            }
        }
    }
}
