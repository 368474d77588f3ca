/*
 * Flags a variable that receives eval itself rather than its result, as in var e = eval or var e =
 * window.eval; the negative lookahead rejects var r = eval(code), and only the variable name is
 * captured.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT {
    class IE9_SCRIPT_LANG_002 : JavaScriptRegexRule<IECaptureFile> {

        private const string NameVarGroup = "var";

        public IE9_SCRIPT_LANG_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) :
            base(ruleGroup, fileRetriever, @"\bvar\s+(?<" + NameVarGroup + @">\b[a-zA-Z_$][\w$]*?)\s*=\s*(?:window.)?eval(?!\s*\()", NameVarGroup) {
        }
    }
}
