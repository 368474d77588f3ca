/*
 * Flags IE capture files containing a literal asterisk, optional whitespace and html, with zones
 * from WebAppModule.GetZones for ALLOW_SCRIPTLETS and PROHIBITED.
 */
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules.WebApplicationModules.Concrete
{
    class IE7_CSS_001new : RegexRule<IECaptureFile>
    {
        /// <summary>
        /// With Singleline, .* extends each match to the end of the file text.
        /// </summary>
        private static string regExpression = @"\*\s*html\s*.*";
        
        public IE7_CSS_001new(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, regExpression, true)
        {
            GetZones = (t, c)=>WebAppModule.GetZones(t, c, WebAppModule.SETTINGS.ALLOW_SCRIPTLETS, WebAppModule.ACTIONS.PROHIBITED);
        }
    }
}
