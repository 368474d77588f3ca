using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_FFModule
{
    /// <summary> 
    /// Class to declare all rule group names as constants 
    /// </summary>
    public class RuleGroupNames
    {
        //rule groups for each module/application
        public const string FF_PLUGINS = "FF_PLUGINS";
        /// <summary>
        /// Being const, these values are copied into the assemblies that use them, which must be
        /// rebuilt after a change.
        /// </summary>
        public const string FF_ACTIVEX = "FF_ACTIVEX";
        public const string FF_x64 = "FF_x64";
        public const string FF_PAGE = "FF_PAGE";
        public const string FF_SCRIPT = "FF_SCRIPT";
        public const string FF_OBS = "FF_OBS";
        public const string FF_CSS = "FF_CSS";
        
    }
}
