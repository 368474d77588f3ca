/*
 * Flags attribute values that start with "javascript:" and contain "return ", and passes the group
 * name jsProtocol to the base. For href="javascript:void(0); return false" that group captures
 * "return ".
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using Common.RuleModules;
    using Common.RuleModules.Rules;
    using Common.RuleModules.WebApplicationModules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    public class IE9_PAGE_FRAME_002 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string JSProtocol = "jsProtocol";

        public IE9_PAGE_FRAME_002(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) 
            : base(ruleGroup, fileRetriever, @"=""javascript\:[^""]+(?<jsProtocol>return\s)", JSProtocol)
        {
        }
    }
}
