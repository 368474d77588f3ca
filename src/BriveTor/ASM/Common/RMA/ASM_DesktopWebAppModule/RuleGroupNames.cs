namespace BriveTor.ASM.Common.RMA.ASM_DesktopWebAppModule
{
    /// <summary>
    /// This class name appears in each module namespace, so code that uses two modules must qualify
    /// or alias it.
    /// </summary>
    public class RuleGroupNames
    {
        /// <summary>
        /// Group of rules on the plugins
        /// </summary>
        public const string DWA_PLUGINS = "DWA_PLUGINS";

        /// <summary>
        /// Group of rules on the activeX
        /// </summary>
        public const string DWA_ACTIVEX = "DWA_ACTIVEX";

        /// <summary>
        /// Group of rules on x64 OS
        /// </summary>
        public const string DWA_x64 = "DWA_x64";

        /// <summary>
        /// Group of rule on OS
        /// </summary>
        public const string DWA_OS = "DWA_OS";



    }
}
