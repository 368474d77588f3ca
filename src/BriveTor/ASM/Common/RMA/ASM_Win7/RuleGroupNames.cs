/*
 * Lists the Win7 ruleset's group ids as string constants, each equal to its own name. They carry a
 * trailing 7 instead of the W7_ prefix used by most rule ids.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win7
{
    /// <summary>
    /// Defines the unique rule Group Ids for the Win 7 ASM Ruleset
    /// </summary>
    public class RuleGroupNames
    {
        public const string WRP7 = "WRP7";
        public const string UAC7 = "UAC7";
        public const string DepComp7 = "DepComp7";
        public const string OSV7 = "OSV7";
        /// <summary>
        /// Spelled with the digit zero, like the W7_S0I_ rule ids.
        /// </summary>
        public const string S0I7 = "S0I7";
        public const string DRV7 = "DRV7";
        public const string OBS7 = "OBS7";
        public const string BEST7 = "BEST7";
        public const string ENVIRO7 = "ENVIRO7";
        public const string ANOM7 = "ANOM7";
        public const string HARDCODED7 = "HARDCODED7";
        public const string DEPLOY7 = "DEPLOY7";
        public const string GLOBAL7 = "GLOBAL7";

        // Office 2010
        public const string OFFICE7 = "OFFICE7";
    }
}
