/*
 * Defines the Win8 module's rule group names as string constants, each equal to its identifier.
 * Callers can refer to a group by field, and the text they get is the same name they wrote.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win8
{
    public class RuleGroupNames
    {
        public const string WRP_W8 = "WRP_W8";
        public const string UAC_W8 = "UAC_W8";
        public const string DepComp_W8 = "DepComp_W8";
        public const string OSV_W8 = "OSV_W8";
        public const string S0I_W8 = "S0I_W8";
        public const string DRV_W8 = "DRV_W8";
        public const string OBS_W8 = "OBS_W8";
        public const string BEST_W8 = "BEST_W8";
        public const string ENVIRO_W8 = "ENVIRO_W8";
        public const string ANOM_W8 = "ANOM_W8";
        public const string HARDCODED_W8 = "HARDCODED_W8";
        public const string DEPLOY_W8 = "DEPLOY_W8";
        public const string GLOBAL_W8 = "GLOBAL_W8";
        public const string OFFICE_W8 = "OFFICE_W8";
    }
}
