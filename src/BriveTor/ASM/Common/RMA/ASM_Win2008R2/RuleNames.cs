/*
 * Holds this module's rule identifier strings as const fields. Each value is identical to its
 * field name and starts with W2K8R2_, which keeps it distinct from the Vista module's unprefixed
 * names such as UAC_003a. Much of the list repeats the Vista families under that prefix, plus
 * families the Vista list lacks, such as CLUST_, CORE_ and x16bit_. Nothing in the class links a
 * name to a group. Since const values are compiled into callers, changing one means rebuilding
 * every assembly that references it.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win2008R2
{
    public class RuleNames
    {

        /// <summary>
        /// Unlike the other entries, the family segment itself carries 8R2 (MAN8R2), so this value
        /// is not just the Vista MAN_001 with a prefix.
        /// </summary>
        public const string W2K8R2_MAN8R2_001 = "W2K8R2_MAN8R2_001";


        public const string W2K8R2_BP_001 = "W2K8R2_BP_001";

        public const string W2K8R2_BP_002 = "W2K8R2_BP_002";

        public const string W2K8R2_BP_003 = "W2K8R2_BP_003";

        public const string W2K8R2_BP_004 = "W2K8R2_BP_004";

        public const string W2K8R2_BP_005 = "W2K8R2_BP_005";


        /// <summary>
        /// CLUST_001, like ADSI_001 and FIRE_001 further down, is a single-entry family with no
        /// Vista module counterpart.
        /// </summary>
        public const string W2K8R2_CLUST_001 = "W2K8R2_CLUST_001";


        public const string W2K8R2_CSCC_001 = "W2K8R2_CSCC_001";

        public const string W2K8R2_CSCC_002 = "W2K8R2_CSCC_002";


        public const string W2K8R2_DC_003 = "W2K8R2_DC_003";


        /// <summary>
        /// Only DEP_005, 006 and 009 appear here. The Vista module's DEP_001 to DEP_004 have no
        /// W2K8R2_ counterpart.
        /// </summary>
        public const string W2K8R2_DEP_005 = "W2K8R2_DEP_005";

        public const string W2K8R2_DEP_006 = "W2K8R2_DEP_006";

        public const string W2K8R2_DEP_009 = "W2K8R2_DEP_009";


        public const string W2K8R2_DOTNET_001 = "W2K8R2_DOTNET_001";

        public const string W2K8R2_DOTNET_002 = "W2K8R2_DOTNET_002";


        public const string W2K8R2_GINA_001 = "W2K8R2_GINA_001";

        public const string W2K8R2_GINA_002 = "W2K8R2_GINA_002";

        public const string W2K8R2_MSAGENT_001 = "W2K8R2_MSAGENT_001";


        public const string W2K8R2_NET_001 = "W2K8R2_NET_001";

        public const string W2K8R2_NET_002 = "W2K8R2_NET_002";


        /// <summary>
        /// OE_001 to OE_003 form a separate family from OER_001 below, and the two prefixes differ
        /// by one letter.
        /// </summary>
        public const string W2K8R2_OE_001 = "W2K8R2_OE_001";

        public const string W2K8R2_OE_002 = "W2K8R2_OE_002";

        public const string W2K8R2_OE_003 = "W2K8R2_OE_003";


        public const string W2K8R2_OER_001 = "W2K8R2_OER_001";

        public const string W2K8R2_PERM_001 = "W2K8R2_PERM_001";

        public const string W2K8R2_REG_REFLECT_001 = "W2K8R2_REG_REFLECT_001";

        public const string W2K8R2_SEH_001 = "W2K8R2_SEH_001";

        public const string W2K8R2_SEH_002 = "W2K8R2_SEH_002";

        public const string W2K8R2_SL_001 = "W2K8R2_SL_001";

        public const string W2K8R2_SL_002 = "W2K8R2_SL_002";

        /// <summary>
        /// xPAE keeps its lowercase x, and == on C# strings is case-sensitive, so XPAE would not
        /// match.
        /// </summary>
        public const string W2K8R2_xPAE_001 = "W2K8R2_xPAE_001";


        /// <summary>
        /// The DRV list adds 008 to the Vista module's 001 to 004 and 007. DRVSYS_, DRVx32_ and
        /// DRVx64_ are separate families, not DRV_ entries with a suffix.
        /// </summary>
        public const string W2K8R2_DRV_001 = "W2K8R2_DRV_001";

        public const string W2K8R2_DRV_002 = "W2K8R2_DRV_002";

        public const string W2K8R2_DRV_003 = "W2K8R2_DRV_003";

        public const string W2K8R2_DRV_004 = "W2K8R2_DRV_004";

        public const string W2K8R2_DRV_007 = "W2K8R2_DRV_007";

        public const string W2K8R2_DRV_008 = "W2K8R2_DRV_008";


        public const string W2K8R2_DRVSYS_001 = "W2K8R2_DRVSYS_001";


        public const string W2K8R2_DRVx32_001 = "W2K8R2_DRVx32_001";

        public const string W2K8R2_DRVx32_002 = "W2K8R2_DRVx32_002";

        public const string W2K8R2_DRVx32_003 = "W2K8R2_DRVx32_003";


        public const string W2K8R2_DRVx64_001 = "W2K8R2_DRVx64_001";

        public const string W2K8R2_DRVx64_002 = "W2K8R2_DRVx64_002";

        /// <summary>
        /// DRVx64_002a exists beside DRVx64_002, so the lowercase a marks a distinct value rather
        /// than replacing the plain one.
        /// </summary>
        public const string W2K8R2_DRVx64_002a = "W2K8R2_DRVx64_002a";


        /// <summary>
        /// APPINIT_ and MSMQ_ appear in no other module here. WSK_001 matches the XP module's
        /// WSK_001 apart from the prefix, and ATC_, ODBC_ and VDEPNX_ match Vista entries.
        /// </summary>
        public const string W2K8R2_APPINIT_001 = "W2K8R2_APPINIT_001";

        public const string W2K8R2_APPINIT_002 = "W2K8R2_APPINIT_002";

        public const string W2K8R2_ATC_001 = "W2K8R2_ATC_001";


        public const string W2K8R2_IIS_001 = "W2K8R2_IIS_001";

        public const string W2K8R2_IIS_002 = "W2K8R2_IIS_002";

        public const string W2K8R2_IIS_003 = "W2K8R2_IIS_003";


        public const string W2K8R2_MSMQ_001 = "W2K8R2_MSMQ_001";

        public const string W2K8R2_ODBC_001 = "W2K8R2_ODBC_001";

        public const string W2K8R2_VDEPNX_001 = "W2K8R2_VDEPNX_001";

        public const string W2K8R2_WSK_001 = "W2K8R2_WSK_001";


        /// <summary>
        /// The seventeen HCP entries match the Vista module's VISTA_HCP_ list one for one, with
        /// W2K8R2_ in place of VISTA_.
        /// </summary>
        public const string W2K8R2_HCP_BAT_001 = "W2K8R2_HCP_BAT_001";

        public const string W2K8R2_HCP_CA_001 = "W2K8R2_HCP_CA_001";

        public const string W2K8R2_HCP_CONFIG_001 = "W2K8R2_HCP_CONFIG_001";

        public const string W2K8R2_HCP_DIR_001 = "W2K8R2_HCP_DIR_001";

        public const string W2K8R2_HCP_DRLOC_001 = "W2K8R2_HCP_DRLOC_001";

        public const string W2K8R2_HCP_ENV_001 = "W2K8R2_HCP_ENV_001";

        public const string W2K8R2_HCP_FILE_001 = "W2K8R2_HCP_FILE_001";

        public const string W2K8R2_HCP_INI_001 = "W2K8R2_HCP_INI_001";

        public const string W2K8R2_HCP_INI_002 = "W2K8R2_HCP_INI_002";

        public const string W2K8R2_HCP_ODBC_001 = "W2K8R2_HCP_ODBC_001";

        public const string W2K8R2_HCP_PROP_001 = "W2K8R2_HCP_PROP_001";

        public const string W2K8R2_HCP_REG_001 = "W2K8R2_HCP_REG_001";

        public const string W2K8R2_HCP_SCUT_001 = "W2K8R2_HCP_SCUT_001";

        public const string W2K8R2_HCP_SCUT_002 = "W2K8R2_HCP_SCUT_002";

        public const string W2K8R2_HCP_SCUT_003 = "W2K8R2_HCP_SCUT_003";

        public const string W2K8R2_HCP_SERV_001 = "W2K8R2_HCP_SERV_001";

        public const string W2K8R2_HCP_VERB_001 = "W2K8R2_HCP_VERB_001";


        /// <summary>
        /// OBS entries run from 001 to 004 for each of WIN2000, WIN2003 and WIN2008, plus the
        /// MISSING and MISSING64 pair. The Vista module has WINNT and WINXP sets instead.
        /// </summary>
        public const string W2K8R2_OBS_MISSING_001 = "W2K8R2_OBS_MISSING_001";

        public const string W2K8R2_OBS_MISSING64_001 = "W2K8R2_OBS_MISSING64_001";


        public const string W2K8R2_OBS_WIN2000_001 = "W2K8R2_OBS_WIN2000_001";

        public const string W2K8R2_OBS_WIN2000_002 = "W2K8R2_OBS_WIN2000_002";

        public const string W2K8R2_OBS_WIN2000_003 = "W2K8R2_OBS_WIN2000_003";

        public const string W2K8R2_OBS_WIN2000_004 = "W2K8R2_OBS_WIN2000_004";


        public const string W2K8R2_OBS_WIN2003_001 = "W2K8R2_OBS_WIN2003_001";

        public const string W2K8R2_OBS_WIN2003_002 = "W2K8R2_OBS_WIN2003_002";

        public const string W2K8R2_OBS_WIN2003_003 = "W2K8R2_OBS_WIN2003_003";

        public const string W2K8R2_OBS_WIN2003_004 = "W2K8R2_OBS_WIN2003_004";


        public const string W2K8R2_OBS_WIN2008_001 = "W2K8R2_OBS_WIN2008_001";

        public const string W2K8R2_OBS_WIN2008_002 = "W2K8R2_OBS_WIN2008_002";

        public const string W2K8R2_OBS_WIN2008_003 = "W2K8R2_OBS_WIN2008_003";

        public const string W2K8R2_OBS_WIN2008_004 = "W2K8R2_OBS_WIN2008_004";


        public const string W2K8R2_OSV_001 = "W2K8R2_OSV_001";

        public const string W2K8R2_OSV_002 = "W2K8R2_OSV_002";


        public const string W2K8R2_S0I_001 = "W2K8R2_S0I_001";

        public const string W2K8R2_S0I_002 = "W2K8R2_S0I_002";

        public const string W2K8R2_S0I_003 = "W2K8R2_S0I_003";


        public const string W2K8R2_ADSI_001 = "W2K8R2_ADSI_001";


        public const string W2K8R2_FIRE_001 = "W2K8R2_FIRE_001";


        /// <summary>
        /// DEPREC_CORE_001 puts its extra segment before CORE, so a prefix test on W2K8R2_CORE_
        /// finds only CORE_001.
        /// </summary>
        public const string W2K8R2_CORE_001 = "W2K8R2_CORE_001";

        public const string W2K8R2_DEPREC_CORE_001 = "W2K8R2_DEPREC_CORE_001";


        public const string W2K8R2_PLGNET_001 = "W2K8R2_PLGNET_001";

        public const string W2K8R2_SHELL32_001 = "W2K8R2_SHELL32_001";

        public const string W2K8R2_TSAWARE_001 = "W2K8R2_TSAWARE_001";


        /// <summary>
        /// The sixteen UAC entries repeat the Vista list exactly, including the lettered 003a/003b,
        /// 005a to 005c, 015b and 024a/024b.
        /// </summary>
        public const string W2K8R2_UAC_003a = "W2K8R2_UAC_003a";

        public const string W2K8R2_UAC_003b = "W2K8R2_UAC_003b";

        public const string W2K8R2_UAC_004 = "W2K8R2_UAC_004";

        public const string W2K8R2_UAC_005a = "W2K8R2_UAC_005a";

        public const string W2K8R2_UAC_005b = "W2K8R2_UAC_005b";

        public const string W2K8R2_UAC_005c = "W2K8R2_UAC_005c";

        public const string W2K8R2_UAC_009 = "W2K8R2_UAC_009";

        public const string W2K8R2_UAC_010 = "W2K8R2_UAC_010";

        public const string W2K8R2_UAC_013 = "W2K8R2_UAC_013";

        public const string W2K8R2_UAC_015 = "W2K8R2_UAC_015";

        public const string W2K8R2_UAC_015b = "W2K8R2_UAC_015b";

        public const string W2K8R2_UAC_016 = "W2K8R2_UAC_016";

        public const string W2K8R2_UAC_017 = "W2K8R2_UAC_017";

        public const string W2K8R2_UAC_022 = "W2K8R2_UAC_022";

        public const string W2K8R2_UAC_024a = "W2K8R2_UAC_024a";

        public const string W2K8R2_UAC_024b = "W2K8R2_UAC_024b";


        /// <summary>
        /// WRPF_001 to 005 and WRPR_001 to 002 repeat the Vista ranges under the W2K8R2_ prefix.
        /// </summary>
        public const string W2K8R2_WRPF_001 = "W2K8R2_WRPF_001";

        public const string W2K8R2_WRPF_002 = "W2K8R2_WRPF_002";

        public const string W2K8R2_WRPF_003 = "W2K8R2_WRPF_003";

        public const string W2K8R2_WRPF_004 = "W2K8R2_WRPF_004";

        public const string W2K8R2_WRPF_005 = "W2K8R2_WRPF_005";


        public const string W2K8R2_WRPR_001 = "W2K8R2_WRPR_001";

        public const string W2K8R2_WRPR_002 = "W2K8R2_WRPR_002";


        /// <summary>
        /// The x16bit_ block holds the sub-families DOS, DRV and x16 plus x64DEPNX. The b-suffixed
        /// DOS_001b and x16_002b sit beside their plain forms as separate values.
        /// </summary>
        public const string W2K8R2_x16bit_DOS_001 = "W2K8R2_x16bit_DOS_001";

        public const string W2K8R2_x16bit_DOS_001b = "W2K8R2_x16bit_DOS_001b";


        public const string W2K8R2_x16bit_DRV_001 = "W2K8R2_x16bit_DRV_001";


        public const string W2K8R2_x16bit_x16_001 = "W2K8R2_x16bit_x16_001";

        public const string W2K8R2_x16bit_x16_002 = "W2K8R2_x16bit_x16_002";

        public const string W2K8R2_x16bit_x16_002b = "W2K8R2_x16bit_x16_002b";

        public const string W2K8R2_x16bit_x16_003 = "W2K8R2_x16bit_x16_003";


        /// <summary>
        /// To add a name, declare a new const whose value equals the field name, as every entry in
        /// this class does.
        /// </summary>
        public const string W2K8R2_x16bit_x64DEPNX_001 = "W2K8R2_x16bit_x64DEPNX_001";

	}
}
