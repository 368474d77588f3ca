/*
 * Defines the rule group names of the WebKit module as string constants, each equal to its own
 * identifier, so code can name a group without typing a bare literal.
 */
namespace BriveTor.ASM.Common.RMA.ASM_WebKitModule
{
    public class RuleGroupNames
    {
        public const string WebKit_PLUGINS = "WebKit_PLUGINS";
        public const string WebKit_ACTIVEX = "WebKit_ACTIVEX";
        public const string WebKit_x64 = "WebKit_x64";
        public const string WebKit_PAGE = "WebKit_PAGE";
        public const string WebKit_SCRIPT = "WebKit_SCRIPT";
        public const string WebKit_MODES = "WebKit_MODES";
        public const string WebKit_OBS = "WebKit_OBS";
        public const string WebKit_CSS = "WebKit_CSS";
        public const string WebKit_XSLT = "WebKit_XSLT";

    }
}
