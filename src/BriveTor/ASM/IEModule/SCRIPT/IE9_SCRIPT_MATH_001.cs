/*
 * Flags calls to the listed Math functions, capturing from Math. through the first closing
 * parenthesis, so Math.pow(f(x), 2) yields Math.pow(f(x); the \b keeps names like myMath.sin out.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    class IE9_SCRIPT_MATH_001 : JavaScriptRegexRule<IECaptureFile> {
        public IE9_SCRIPT_MATH_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, @"\bMath\.(?:acos|asin|atan|atan2|exp|sqrt|log|sin|cos|tan|pow)\s*\(.*?\)") { }
    }
}
