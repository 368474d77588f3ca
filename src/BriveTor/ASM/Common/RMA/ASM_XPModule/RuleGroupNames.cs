using System;

namespace BriveTor.ASM.Common.RMA.ASM_XPModule
{
    /// <summary>
    /// These group codes differ from the Vista ones, for example OBSXP and XPOSV rather than OBS
    /// and OSV.
    /// </summary>
    public class RuleGroupNames
    {
        /// <summary>
        /// Identify Incompatible Drivers
        /// </summary>
        public const string INCDRV = "INCDRV";

        public const string OBSXP = "OBSXP";

        /// <summary>
        /// Legacy Components
        /// </summary>
        public const string LEGACY = "LEGACY";

        /// <summary>
        /// The WFPF_ and WFPR_ rule stems share these letters.
        /// </summary>
        public const string WFP = "WFP";

        /// <summary>
        /// XP OS Version API calls 
        /// </summary>
        public const string XPOSV = "XPOSV";

        /// <summary>
        /// XP Security Auditing
        /// </summary>
        public const string SECURT = "SECURT";

        /// <summary>
        /// Windows XP SP3
        /// </summary>
        public const string XPSP3 = "XPSP3";

    }
}
