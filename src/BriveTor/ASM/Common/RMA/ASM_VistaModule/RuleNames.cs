/*
 * Lists one module's rule identifier strings as public const fields. Each value is identical to
 * its field name, so every value in the class is unique. Names take a family prefix (BP_, DEP_,
 * UAC_ and so on), a three-digit number and sometimes a lowercase letter. Nothing in the class
 * maps a name to a group. Because these are const, other assemblies compile the literal into their
 * own code, so changing a value means rebuilding every assembly that uses it.
 */
namespace BriveTor.ASM.Common.RMA.ASM_VistaModule
{
    public class RuleNames
    {

        /// <summary>
        /// MAN_001 has no siblings. Its counterpart in the Win2008R2 module carries an extra 8R2 in
        /// the family segment (W2K8R2_MAN8R2_001), so it is more than this value with a prefix
        /// added.
        /// </summary>
        public const string MAN_001 = "MAN_001";


        public const string BP_001 = "BP_001";

        public const string BP_002 = "BP_002";

        public const string BP_003 = "BP_003";

        public const string BP_004 = "BP_004";

        public const string BP_005 = "BP_005";


        public const string CSCC_001 = "CSCC_001";

        public const string CSCC_002 = "CSCC_002";


        /// <summary>
        /// DC_003 is the only DC_ entry, and its number starts at 003.
        /// </summary>
        public const string DC_003 = "DC_003";


        /// <summary>
        /// DEP numbers skip 007 and 008, and nothing in this class depends on the numbering being
        /// contiguous.
        /// </summary>
        public const string DEP_001 = "DEP_001";

        public const string DEP_002 = "DEP_002";

        public const string DEP_003 = "DEP_003";

        public const string DEP_004 = "DEP_004";

        public const string DEP_005 = "DEP_005";

        public const string DEP_006 = "DEP_006";

        public const string DEP_009 = "DEP_009";


        public const string DOTNET_001 = "DOTNET_001";

        public const string DOTNET_002 = "DOTNET_002";


        public const string GINA_001 = "GINA_001";
        
        public const string GINA_002 = "GINA_002";


        public const string NET_001 = "NET_001";

        public const string NET_002 = "NET_002";


        public const string OER_001 = "OER_001";


        public const string PERM_001 = "PERM_001";


        public const string SEH_001 = "SEH_001";
        
        public const string SEH_002 = "SEH_002";


        public const string SL_001 = "SL_001";
        
        public const string SL_002 = "SL_002";


        public const string DRV_001 = "DRV_001";

        public const string DRV_002 = "DRV_002";

        public const string DRV_003 = "DRV_003";

        public const string DRV_004 = "DRV_004";

        public const string DRV_007 = "DRV_007";


        public const string ATC_001 = "ATC_001";


        public const string ODBC_001 = "ODBC_001";


        public const string VDEPNX_001 = "VDEPNX_001";


        /// <summary>
        /// The seventeen VISTA_HCP_ entries are sorted by their middle segment. The Win2008R2
        /// module lists the same seventeen under the W2K8R2_HCP_ prefix.
        /// </summary>
        public const string VISTA_HCP_BAT_001 = "VISTA_HCP_BAT_001";

        public const string VISTA_HCP_CA_001 = "VISTA_HCP_CA_001";

        public const string VISTA_HCP_CONFIG_001 = "VISTA_HCP_CONFIG_001";

        public const string VISTA_HCP_DIR_001 = "VISTA_HCP_DIR_001";

        public const string VISTA_HCP_DRLOC_001 = "VISTA_HCP_DRLOC_001";

        public const string VISTA_HCP_ENV_001 = "VISTA_HCP_ENV_001";

        public const string VISTA_HCP_FILE_001 = "VISTA_HCP_FILE_001";

        public const string VISTA_HCP_INI_001 = "VISTA_HCP_INI_001";

        public const string VISTA_HCP_INI_002 = "VISTA_HCP_INI_002";

        public const string VISTA_HCP_ODBC_001 = "VISTA_HCP_ODBC_001";

        public const string VISTA_HCP_PROP_001 = "VISTA_HCP_PROP_001";

        public const string VISTA_HCP_REG_001 = "VISTA_HCP_REG_001";

        public const string VISTA_HCP_SCUT_001 = "VISTA_HCP_SCUT_001";

        public const string VISTA_HCP_SCUT_002 = "VISTA_HCP_SCUT_002";

        public const string VISTA_HCP_SCUT_003 = "VISTA_HCP_SCUT_003";

        public const string VISTA_HCP_SERV_001 = "VISTA_HCP_SERV_001";

        public const string VISTA_HCP_VERB_001 = "VISTA_HCP_VERB_001";


        public const string OBS_MISSING_001 = "OBS_MISSING_001";

        public const string OBS_MISSING64_001 = "OBS_MISSING64_001";


        /// <summary>
        /// OBS_WIN2000, OBS_WINNT and OBS_WINXP each run from 001 to 004. The XP module uses the
        /// X-suffixed form OBS_WIN2000X_, so the two modules' strings differ.
        /// </summary>
        public const string OBS_WIN2000_001 = "OBS_WIN2000_001";
        
        public const string OBS_WIN2000_002 = "OBS_WIN2000_002";
        
        public const string OBS_WIN2000_003 = "OBS_WIN2000_003";
        
        public const string OBS_WIN2000_004 = "OBS_WIN2000_004";


        public const string OBS_WINNT_001 = "OBS_WINNT_001";
        
        public const string OBS_WINNT_002 = "OBS_WINNT_002";
        
        public const string OBS_WINNT_003 = "OBS_WINNT_003";
        
        public const string OBS_WINNT_004 = "OBS_WINNT_004";


        public const string OBS_WINXP_001 = "OBS_WINXP_001";
        
        public const string OBS_WINXP_002 = "OBS_WINXP_002";
        
        public const string OBS_WINXP_003 = "OBS_WINXP_003";
        
        public const string OBS_WINXP_004 = "OBS_WINXP_004";


        public const string OSV_001 = "OSV_001";
        

        public const string OSV_002 = "OSV_002";
        

        /// <summary>
        /// The second character of S0I is the digit zero, as in the S0I group constant, so a value
        /// typed with the letter O does not compare equal.
        /// </summary>
        public const string S0I_001 = "S0I_001";

        public const string S0I_002 = "S0I_002";

        public const string S0I_003 = "S0I_003";


        public const string IIS_001 = "IIS_001";

        public const string IIS_002 = "IIS_002";

        public const string IIS_003 = "IIS_003";


        /// <summary>
        /// UAC numbers mix plain and lettered entries. 003a and 003b exist without UAC_003, and
        /// 005a to 005c and 024a/024b have no plain form, while UAC_015 and UAC_015b exist without
        /// a UAC_015a. The lowercase letters are part of each value, and C# string equality is
        /// case-sensitive.
        /// </summary>
        public const string UAC_003a = "UAC_003a";

        public const string UAC_003b = "UAC_003b";

        public const string UAC_004 = "UAC_004";

        public const string UAC_005a = "UAC_005a";

        public const string UAC_005b = "UAC_005b";

        public const string UAC_005c = "UAC_005c";

        public const string UAC_009 = "UAC_009";

        public const string UAC_010 = "UAC_010";

        public const string UAC_013 = "UAC_013";

        public const string UAC_015 = "UAC_015";

        public const string UAC_015b = "UAC_015b";

        public const string UAC_016 = "UAC_016";

        public const string UAC_017 = "UAC_017";

        public const string UAC_022 = "UAC_022";

        public const string UAC_024a = "UAC_024a";

        public const string UAC_024b = "UAC_024b";


        /// <summary>
        /// WRPF_ and WRPR_ both begin with the WRP group's letters, yet no field ties them to that
        /// group. The XP module's WFPF_ and WFPR_ entries use the same ranges, 001 to 005 and 001
        /// to 002.
        /// </summary>
        public const string WRPF_001 = "WRPF_001";

        public const string WRPF_002 = "WRPF_002";

        public const string WRPF_003 = "WRPF_003";

        public const string WRPF_004 = "WRPF_004";

        public const string WRPF_005 = "WRPF_005";


        public const string WRPR_001 = "WRPR_001";

        public const string WRPR_002 = "WRPR_002";

	}
}
