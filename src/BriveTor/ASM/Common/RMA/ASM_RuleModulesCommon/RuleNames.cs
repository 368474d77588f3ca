/*
 * Holds rule name constants as strings, each spelled exactly like its field name, including
 * lowercase ones such as cmdline and suffixed ones such as IE7_CSS_001new. Because they are const,
 * the values are compiled into every assembly that uses them, so changing one needs those callers
 * rebuilt as well.
 */
namespace BriveTor.ASM.Common.RMA.ASM_RuleModulesCommon
{
    public class RuleNames
    {
        public const string cmdline = "cmdline";
        public const string com = "com";
        public const string file = "file";
        public const string file2 = "file2";
        public const string RulePropertiesImplementation = "RulePropertiesImplementation";
        public const string ProcessedRule = "ProcessedRule";
        public const string RegexRule = "RegexRule";
        public const string SQLRule = "SQLRule";
        public const string IE7_CSS_001new = "IE7_CSS_001new";
        public const string FF_ASX_1new = "FF_ASX_1new";        
        public const string CssRegexRule = "CssRegexRule";
        public const string HtmlDocumentRule = "HtmlDocumentRule";
        public const string JavaScriptRegexRule = "JavaScriptRegexRule";
        public const string LibRegexRule = "LibRegexRule";
        public const string SqlOnlyRule = "SqlOnlyRule";
        public const string WebAppRegexRule = "WebAppRegexRule";
        public const string WebPageRegexRule = "WebPageRegexRule";

    }    
}
