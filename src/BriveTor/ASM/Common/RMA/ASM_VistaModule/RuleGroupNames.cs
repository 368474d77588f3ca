using System;

namespace BriveTor.ASM.Common.RMA.ASM_VistaModule
{
    /// <summary>
    /// The Windows Server 2008 R2 module repeats most of these group codes with an 8R2 suffix, so
    /// the strings stay distinct.
    /// </summary>
    public class RuleGroupNames
    {
        /// <summary>
        /// Windows Resource Protection
        /// </summary>
        public const string WRP = "WRP";

        /// <summary>
        /// User Account Control
        /// </summary>
        public const string UAC = "UAC";

        /// <summary>
        /// Dependency Complexity
        /// </summary>
        public const string DepComp = "DepComp";

        /// <summary>
        /// OS Version APIs
        /// </summary>
        public const string OSV = "OSV";

        /// <summary>
        /// Shell and System Integration
        /// </summary>
        public const string S0I = "S0I";

        /// <summary>
        /// Incompatible Drivers
        /// </summary>
        public const string DRV = "DRV";

        /// <summary>
        /// Obsolete APIs
        /// </summary>
        public const string OBS = "OBS";

        /// <summary>
        /// Best Practices
        /// </summary>
        public const string BEST = "BEST";

        /// <summary>
        /// Environment
        /// </summary>
        public const string ENVIRO = "ENVIRO";

        public const string SP1 = "SP1";

        /// <summary>
        /// Anomaly
        /// </summary>
        public const string ANOM = "ANOM";

        /// <summary>
        /// The VISTA suffix sets this value apart from the custom module's HARDCODED group.
        /// </summary>
        public const string HARDCODEDVISTA = "HARDCODEDVISTA";
    }
}
