/*
 * Declares eleven string constants, each equal to its own identifier, so callers get one compiled
 * spelling for every IE_ group name instead of repeating raw literals.
 */
namespace BriveTor.ASM.Common.RMA.ASM_IEModule
{

    public class RuleGroupNames
    {
        public const string IE_PLUGINS = "IE_PLUGINS";
        public const string IE_ACTIVEX = "IE_ACTIVEX";
        public const string IE_x64 = "IE_x64";
        public const string IE_PAGE = "IE_PAGE";
        public const string IE_SCRIPT = "IE_SCRIPT";
        public const string IE_MODES = "IE_MODES";
        public const string IE_OBS = "IE_OBS";
        public const string IE_OS = "IE_OS";
        public const string IE_CSS = "IE_CSS";
        public const string IE_XSLT = "IE_XSLT";
        public const string IE_LIB = "IE_LIB";
    }
}
