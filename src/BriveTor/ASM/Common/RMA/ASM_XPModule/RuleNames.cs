/*
 * Declares one module's rule identifier strings as const fields whose values equal their names, so
 * the values are unique within the class. Most names carry no module prefix. Several use an X or
 * XP marker (OBS_WIN2000X_, OBS_XPMISSING_, ATCX_, OSVXP_), which keeps them apart from the Vista
 * module's OBS_WIN2000_, OBS_MISSING_, ATC_ and OSV_ values.
 */
namespace BriveTor.ASM.Common.RMA.ASM_XPModule
{
    public class RuleNames
    {

        public const string DRV2003_001 = "DRV2003_001";
        
        public const string DRVXPSP1_001 = "DRVXPSP1_001";
        
        public const string DRVXPSP2_001 = "DRVXPSP2_001";
        

        public const string DCOM_001 = "DCOM_001";

        public const string DCOM_002 = "DCOM_002";


        public const string DCOMSVR_001 = "DCOMSVR_001";
        

        public const string DEPNX_001 = "DEPNX_001";


        /// <summary>
        /// The underscores inside MDAC2_0 and the other version segments are literal parts of each
        /// value.
        /// </summary>
        public const string MDAC2_0_001 = "MDAC2_0_001";

        public const string MDAC2_1_001 = "MDAC2_1_001";

        public const string MDAC2_5_001 = "MDAC2_5_001";

        public const string MDAC2_6_001 = "MDAC2_6_001";

        public const string MDAC2_7_001 = "MDAC2_7_001";


        public const string MDACCOMMON_001 = "MDACCOMMON_001";


        public const string OBS_XPMISSING64_001 = "OBS_XPMISSING64_001";
        

        public const string OBS_WIN2000X_001 = "OBS_WIN2000X_001";
        
        public const string OBS_WIN2000X_002 = "OBS_WIN2000X_002";
        
        public const string OBS_WIN2000X_003 = "OBS_WIN2000X_003";
        
        public const string OBS_WIN2000X_004 = "OBS_WIN2000X_004";


        public const string OBS_XPMISSING_001 = "OBS_XPMISSING_001";
        

        public const string ATCX_001 = "ATCX_001";


        public const string FONT_001 = "FONT_001";


        public const string HTML_001 = "HTML_001";


        public const string LEGDOC_001 = "LEGDOC_001";


        public const string MIME_001 = "MIME_001";

        public const string MIME_002 = "MIME_002";


        public const string RPC_001 = "RPC_001";

        public const string RPC_002 = "RPC_002";


        public const string WSK_001 = "WSK_001";


        /// <summary>
        /// WFPF_001 to 005 and WFPR_001 to 002 use the same ranges as the Vista WRPF_ and WRPR_
        /// entries. They share letters with the XP WFP group name, but no field links them to it.
        /// </summary>
        public const string WFPF_001 = "WFPF_001";

        public const string WFPF_002 = "WFPF_002";

        public const string WFPF_003 = "WFPF_003";

        public const string WFPF_004 = "WFPF_004";

        public const string WFPF_005 = "WFPF_005";


        public const string WFPR_001 = "WFPR_001";

        public const string WFPR_002 = "WFPR_002";


        public const string OSVXP_001 = "OSVXP_001";
        

        public const string OSVXP_002 = "OSVXP_002";
        

        public const string THEME_001 = "THEME_001";
        

	}
}
