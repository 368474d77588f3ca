/*
 * Declares group identifier strings whose values equal their names, all ending in 8R2. Ten of them
 * add that ending to a Vista module group name (WRP becomes WRP8R2), and HARDCODED8R2 adds it to
 * the custom module's HARDCODED. Five have no earlier counterpart, so none equals a group string
 * of those modules.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win2008R2
{
    public class RuleGroupNames
    {
        public const string WRP8R2 = "WRP8R2";
        public const string UAC8R2 = "UAC8R2";
        public const string DepComp8R2 = "DepComp8R2";
        public const string OSV8R2 = "OSV8R2";
        public const string S0I8R2 = "S0I8R2";
        public const string DRV8R2 = "DRV8R2";
        public const string OBS8R2 = "OBS8R2";
        public const string BEST8R2 = "BEST8R2";
        public const string ENVIRO8R2 = "ENVIRO8R2";
        public const string SERVER8R2 = "SERVER8R2";
        public const string SERVER_CORE8R2 = "SERVER_CORE8R2";
        public const string SHELL8R2 = "SHELL8R2";
        public const string TERMSRV8R2 = "TERMSRV8R2";
        public const string ANOM8R2 = "ANOM8R2";
        public const string x16bit8R2 = "x16bit8R2";
        public const string HARDCODED8R2 = "HARDCODED8R2";
    }
}
