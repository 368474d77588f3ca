/*
 * Declares public string constants, and in every case the value is the exact text of the
 * constant's own identifier, so W2K12_IIS_002 holds "W2K12_IIS_002". There are no methods and no
 * state. Each member is an implicitly static compile-time constant, reached through the type name
 * and usable in switch case labels. Every value begins with "W2K12_", so none can equal a value
 * from the ASM_FFModule or ASM_Win8 classes of the same name. Referencing assemblies receive these
 * values at their own compile time, so they must be rebuilt before a changed value reaches them.
 */
using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_Win2012
{
    /// <summary> 
    /// Class to declare all rule names as constants 
    /// </summary>
    public class RuleNames
    {
        
        /// <summary>
        /// The value carries "12" twice, once in the prefix and once after MAN, exactly as the
        /// identifier spells it.
        /// </summary>
        public const string W2K12_MAN12_001 = "W2K12_MAN12_001"; 
                
        /// <summary>
        /// The zero-padded suffixes of the BP run keep ordinal order equal to numeric order:
        /// "W2K12_BP_001" sorts before "W2K12_BP_006".
        /// </summary>
        public const string W2K12_BP_001 = "W2K12_BP_001"; 
                
        public const string W2K12_BP_002 = "W2K12_BP_002"; 
                
        public const string W2K12_BP_003 = "W2K12_BP_003"; 
                
        public const string W2K12_BP_004 = "W2K12_BP_004"; 
                
        public const string W2K12_BP_005 = "W2K12_BP_005"; 
                
        public const string W2K12_BP_006 = "W2K12_BP_006"; 
                
        public const string W2K12_CLUST_001 = "W2K12_CLUST_001"; 
                
        public const string W2K12_CSCC_001 = "W2K12_CSCC_001"; 
                
        public const string W2K12_CSCC_002 = "W2K12_CSCC_002"; 
                
        public const string W2K12_DC_003 = "W2K12_DC_003"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_DEP_" is true for DEP_005, DEP_006 and DEP_009. It is false
        /// for W2K12_DEPREC_CORE_001, where the character after DEP is R and not an underscore, and
        /// false for W2K12_VDEPNX_001.
        /// </summary>
        public const string W2K12_DEP_005 = "W2K12_DEP_005"; 
                
        public const string W2K12_DEP_006 = "W2K12_DEP_006"; 
                
        public const string W2K12_DEP_009 = "W2K12_DEP_009"; 
                
        public const string W2K12_DOTNET_001 = "W2K12_DOTNET_001"; 
                
        public const string W2K12_DOTNET_002 = "W2K12_DOTNET_002"; 
                
        public const string W2K12_DOTNET_003 = "W2K12_DOTNET_003"; 
                
        public const string W2K12_DOTNET_004 = "W2K12_DOTNET_004"; 
                
        public const string W2K12_DWMAO_001 = "W2K12_DWMAO_001"; 
                
        public const string W2K12_DWMAO_002 = "W2K12_DWMAO_002"; 
                
        /// <summary>
        /// The two FM entries share the prefix "W2K12_FM_" and differ only in the segment that
        /// follows it.
        /// </summary>
        public const string W2K12_FM_CFS_001 = "W2K12_FM_CFS_001"; 
                
        public const string W2K12_FM_SMB_001 = "W2K12_FM_SMB_001"; 
                
        public const string W2K12_GINA_001 = "W2K12_GINA_001"; 
                
        public const string W2K12_GINA_002 = "W2K12_GINA_002"; 
                
        public const string W2K12_MSAGENT_001 = "W2K12_MSAGENT_001"; 
                
        public const string W2K12_NET_001 = "W2K12_NET_001"; 
                
        public const string W2K12_NET_002 = "W2K12_NET_002"; 
                
        public const string W2K12_OE_001 = "W2K12_OE_001"; 
                
        public const string W2K12_OE_002 = "W2K12_OE_002"; 
                
        public const string W2K12_OE_003 = "W2K12_OE_003"; 
                
        public const string W2K12_OER_001 = "W2K12_OER_001"; 
                
        public const string W2K12_PERM_001 = "W2K12_PERM_001"; 
                
        /// <summary>
        /// ReFS is mixed case in both the name and the value. Equality is case-sensitive, so
        /// "W2K12_REFS_001" would not match.
        /// </summary>
        public const string W2K12_ReFS_001 = "W2K12_ReFS_001"; 
                
        public const string W2K12_REG_REFLECT_001 = "W2K12_REG_REFLECT_001"; 
                
        public const string W2K12_SEH_001 = "W2K12_SEH_001"; 
                
        public const string W2K12_SEH_002 = "W2K12_SEH_002"; 
                
        public const string W2K12_SL_001 = "W2K12_SL_001"; 
                
        public const string W2K12_SL_002 = "W2K12_SL_002"; 
                
        public const string W2K12_xPAE_001 = "W2K12_xPAE_001"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_DRV_" is true for ten values: 001 to 004, 007, 008, and 009
        /// to 012. It is false for DRVSYS, DRVx32 and DRVx64, where no underscore follows DRV, and
        /// for W2K12_x16bit_DRV_001, which does not begin with "W2K12_DRV".
        /// </summary>
        public const string W2K12_DRV_001 = "W2K12_DRV_001"; 
                
        public const string W2K12_DRV_002 = "W2K12_DRV_002"; 
                
        public const string W2K12_DRV_003 = "W2K12_DRV_003"; 
                
        public const string W2K12_DRV_004 = "W2K12_DRV_004"; 
                
        public const string W2K12_DRV_007 = "W2K12_DRV_007"; 
                
        public const string W2K12_DRV_008 = "W2K12_DRV_008"; 
                
        public const string W2K12_DRVSYS_001 = "W2K12_DRVSYS_001"; 
                
        /// <summary>
        /// The x in DRVx32 and DRVx64 is lower case in both the name and the value.
        /// </summary>
        public const string W2K12_DRVx32_001 = "W2K12_DRVx32_001"; 
                
        public const string W2K12_DRVx32_002 = "W2K12_DRVx32_002"; 
                
        public const string W2K12_DRVx32_003 = "W2K12_DRVx32_003"; 
                
        public const string W2K12_DRVx64_001 = "W2K12_DRVx64_001"; 
                
        public const string W2K12_DRVx64_002 = "W2K12_DRVx64_002"; 
                
        /// <summary>
        /// "W2K12_DRVx64_002" is a prefix of "W2K12_DRVx64_002a", so a begins-with test on the
        /// shorter value is true for both. In ordinal order the shorter value sorts first.
        /// </summary>
        public const string W2K12_DRVx64_002a = "W2K12_DRVx64_002a"; 
                
        /// <summary>
        /// Declaration order has no effect on any constant's value, so W2K12_SB_001 can sit between
        /// the driver entries without changing them.
        /// </summary>
        public const string W2K12_SB_001 = "W2K12_SB_001"; 
                
        public const string W2K12_DRV_009 = "W2K12_DRV_009"; 
                
        public const string W2K12_DRV_010 = "W2K12_DRV_010"; 
                
        public const string W2K12_DRV_011 = "W2K12_DRV_011"; 
                
        public const string W2K12_DRV_012 = "W2K12_DRV_012"; 
                
        /// <summary>
        /// The two APPINIT values differ only in their last digit.
        /// </summary>
        public const string W2K12_APPINIT_001 = "W2K12_APPINIT_001"; 
                
        public const string W2K12_APPINIT_002 = "W2K12_APPINIT_002"; 
                
        public const string W2K12_ATC_001 = "W2K12_ATC_001"; 
                
        public const string W2K12_FTAM_001 = "W2K12_FTAM_001"; 
                
        /// <summary>
        /// The three IIS values differ only in their numeric suffix.
        /// </summary>
        public const string W2K12_IIS_001 = "W2K12_IIS_001"; 
                
        public const string W2K12_IIS_002 = "W2K12_IIS_002"; 
                
        public const string W2K12_IIS_003 = "W2K12_IIS_003"; 
                
        public const string W2K12_MSMQ_001 = "W2K12_MSMQ_001"; 
                
        /// <summary>
        /// W2K12_ODBC_001 and W2K12_HCP_ODBC_001 are distinct values, but a contains test on
        /// "ODBC_001" is true for both of them.
        /// </summary>
        public const string W2K12_ODBC_001 = "W2K12_ODBC_001"; 
                
        public const string W2K12_STORE_PATH_001 = "W2K12_STORE_PATH_001"; 
                
        public const string W2K12_VDEPNX_001 = "W2K12_VDEPNX_001"; 
                
        public const string W2K12_UNTRUSTED_001 = "W2K12_UNTRUSTED_001"; 
                
        public const string W2K12_WSK_001 = "W2K12_WSK_001"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_HCP_" is true for seventeen values, from BAT through VERB.
        /// This count includes the two INI values and the three SCUT values.
        /// </summary>
        public const string W2K12_HCP_BAT_001 = "W2K12_HCP_BAT_001"; 
                
        public const string W2K12_HCP_CA_001 = "W2K12_HCP_CA_001"; 
                
        public const string W2K12_HCP_CONFIG_001 = "W2K12_HCP_CONFIG_001"; 
                
        public const string W2K12_HCP_DIR_001 = "W2K12_HCP_DIR_001"; 
                
        public const string W2K12_HCP_DRLOC_001 = "W2K12_HCP_DRLOC_001"; 
                
        public const string W2K12_HCP_ENV_001 = "W2K12_HCP_ENV_001"; 
                
        public const string W2K12_HCP_FILE_001 = "W2K12_HCP_FILE_001"; 
                
        public const string W2K12_HCP_INI_001 = "W2K12_HCP_INI_001"; 
                
        public const string W2K12_HCP_INI_002 = "W2K12_HCP_INI_002"; 
                
        public const string W2K12_HCP_ODBC_001 = "W2K12_HCP_ODBC_001"; 
                
        public const string W2K12_HCP_PROP_001 = "W2K12_HCP_PROP_001"; 
                
        public const string W2K12_HCP_REG_001 = "W2K12_HCP_REG_001"; 
                
        public const string W2K12_HCP_SCUT_001 = "W2K12_HCP_SCUT_001"; 
                
        public const string W2K12_HCP_SCUT_002 = "W2K12_HCP_SCUT_002"; 
                
        public const string W2K12_HCP_SCUT_003 = "W2K12_HCP_SCUT_003"; 
                
        public const string W2K12_HCP_SERV_001 = "W2K12_HCP_SERV_001"; 
                
        public const string W2K12_HCP_VERB_001 = "W2K12_HCP_VERB_001"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_OBS_MISSING" is true for both MISSING_001 and
        /// MISSING64_001. Adding the underscore, as "W2K12_OBS_MISSING_", narrows it to the first.
        /// </summary>
        public const string W2K12_OBS_MISSING_001 = "W2K12_OBS_MISSING_001"; 
                
        public const string W2K12_OBS_MISSING64_001 = "W2K12_OBS_MISSING64_001"; 
                
        /// <summary>
        /// Each Windows release in the OBS run has four values, numbered 001 to 004.
        /// </summary>
        public const string W2K12_OBS_WIN2000_001 = "W2K12_OBS_WIN2000_001"; 
                
        public const string W2K12_OBS_WIN2000_002 = "W2K12_OBS_WIN2000_002"; 
                
        public const string W2K12_OBS_WIN2000_003 = "W2K12_OBS_WIN2000_003"; 
                
        public const string W2K12_OBS_WIN2000_004 = "W2K12_OBS_WIN2000_004"; 
                
        public const string W2K12_OBS_WIN2003_001 = "W2K12_OBS_WIN2003_001"; 
                
        public const string W2K12_OBS_WIN2003_002 = "W2K12_OBS_WIN2003_002"; 
                
        public const string W2K12_OBS_WIN2003_003 = "W2K12_OBS_WIN2003_003"; 
                
        public const string W2K12_OBS_WIN2003_004 = "W2K12_OBS_WIN2003_004"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_OBS_WIN2008" is true for eight values, because it also
        /// matches the four WIN2008R2 entries. A test on "W2K12_OBS_WIN2008_" selects just the four
        /// WIN2008 values.
        /// </summary>
        public const string W2K12_OBS_WIN2008_001 = "W2K12_OBS_WIN2008_001"; 
                
        public const string W2K12_OBS_WIN2008_002 = "W2K12_OBS_WIN2008_002"; 
                
        public const string W2K12_OBS_WIN2008_003 = "W2K12_OBS_WIN2008_003"; 
                
        public const string W2K12_OBS_WIN2008_004 = "W2K12_OBS_WIN2008_004"; 
                
        public const string W2K12_OBS_WIN2008R2_001 = "W2K12_OBS_WIN2008R2_001"; 
                
        public const string W2K12_OBS_WIN2008R2_002 = "W2K12_OBS_WIN2008R2_002"; 
                
        public const string W2K12_OBS_WIN2008R2_003 = "W2K12_OBS_WIN2008R2_003"; 
                
        public const string W2K12_OBS_WIN2008R2_004 = "W2K12_OBS_WIN2008R2_004"; 
                
        public const string W2K12_RDS_001 = "W2K12_RDS_001"; 
                
        public const string W2K12_OSV_001 = "W2K12_OSV_001"; 
                
        public const string W2K12_OSV_002 = "W2K12_OSV_002"; 
                
        /// <summary>
        /// The second character after the prefix is the digit zero in S0I, in both the name and the
        /// value.
        /// </summary>
        public const string W2K12_S0I_001 = "W2K12_S0I_001"; 
                
        public const string W2K12_S0I_002 = "W2K12_S0I_002"; 
                
        public const string W2K12_S0I_003 = "W2K12_S0I_003"; 
                
        public const string W2K12_ADSI_001 = "W2K12_ADSI_001"; 
                
        public const string W2K12_FIRE_001 = "W2K12_FIRE_001"; 
                
        /// <summary>
        /// An ends-with test on "CORE_001" is true for both W2K12_CORE_001 and
        /// W2K12_DEPREC_CORE_001, while a begins-with test on "W2K12_CORE" is true only for the
        /// first.
        /// </summary>
        public const string W2K12_CORE_001 = "W2K12_CORE_001"; 
                
        public const string W2K12_DEPREC_CORE_001 = "W2K12_DEPREC_CORE_001"; 
                
        public const string W2K12_PLGNET_001 = "W2K12_PLGNET_001"; 
                
        public const string W2K12_SHELL32_001 = "W2K12_SHELL32_001"; 
                
        public const string W2K12_TSAWARE_001 = "W2K12_TSAWARE_001"; 
                
        /// <summary>
        /// The UAC run mixes plain and lettered suffixes, and every letter is lower case.
        /// </summary>
        public const string W2K12_UAC_003a = "W2K12_UAC_003a"; 
                
        public const string W2K12_UAC_003b = "W2K12_UAC_003b"; 
                
        public const string W2K12_UAC_004 = "W2K12_UAC_004"; 
                
        public const string W2K12_UAC_005a = "W2K12_UAC_005a"; 
                
        public const string W2K12_UAC_005b = "W2K12_UAC_005b"; 
                
        public const string W2K12_UAC_005c = "W2K12_UAC_005c"; 
                
        public const string W2K12_UAC_009 = "W2K12_UAC_009"; 
                
        public const string W2K12_UAC_010 = "W2K12_UAC_010"; 
                
        public const string W2K12_UAC_013 = "W2K12_UAC_013"; 
                
        /// <summary>
        /// "W2K12_UAC_015" is a prefix of "W2K12_UAC_015b", so a begins-with test on it matches
        /// both. In ordinal order they sit as 015, then 015b, then 016, because '5' sorts before
        /// '6'.
        /// </summary>
        public const string W2K12_UAC_015 = "W2K12_UAC_015"; 
                
        public const string W2K12_UAC_015b = "W2K12_UAC_015b"; 
                
        public const string W2K12_UAC_016 = "W2K12_UAC_016"; 
                
        public const string W2K12_UAC_017 = "W2K12_UAC_017"; 
                
        public const string W2K12_UAC_022 = "W2K12_UAC_022"; 
                
        /// <summary>
        /// The lettered pair 024a and 024b sort in letter order after any value ending in 022.
        /// </summary>
        public const string W2K12_UAC_024a = "W2K12_UAC_024a"; 
                
        public const string W2K12_UAC_024b = "W2K12_UAC_024b"; 
                
        /// <summary>
        /// A begins-with test on "W2K12_WRP" is true for all seven WRPF and WRPR values. A test on
        /// "W2K12_WRPF_" is true for just the five WRPF values.
        /// </summary>
        public const string W2K12_WRPF_001 = "W2K12_WRPF_001"; 
                
        public const string W2K12_WRPF_002 = "W2K12_WRPF_002"; 
                
        public const string W2K12_WRPF_003 = "W2K12_WRPF_003"; 
                
        public const string W2K12_WRPF_004 = "W2K12_WRPF_004"; 
                
        public const string W2K12_WRPF_005 = "W2K12_WRPF_005"; 
                
        public const string W2K12_WRPR_001 = "W2K12_WRPR_001"; 
                
        public const string W2K12_WRPR_002 = "W2K12_WRPR_002"; 
                
        /// <summary>
        /// In the x16bit entries, the x and "bit" are lower case in both the names and the values.
        /// "W2K12_x16bit_DOS_001" is a prefix of "W2K12_x16bit_DOS_001b".
        /// </summary>
        public const string W2K12_x16bit_DOS_001 = "W2K12_x16bit_DOS_001"; 
                
        public const string W2K12_x16bit_DOS_001b = "W2K12_x16bit_DOS_001b"; 
                
        public const string W2K12_x16bit_DRV_001 = "W2K12_x16bit_DRV_001"; 
                
        public const string W2K12_x16bit_x16_001 = "W2K12_x16bit_x16_001"; 
                
        public const string W2K12_x16bit_x16_002 = "W2K12_x16bit_x16_002"; 
                
        /// <summary>
        /// The same prefix relation holds here: a begins-with test on "W2K12_x16bit_x16_002" is
        /// true for both 002 and 002b.
        /// </summary>
        public const string W2K12_x16bit_x16_002b = "W2K12_x16bit_x16_002b"; 
                
        public const string W2K12_x16bit_x16_003 = "W2K12_x16bit_x16_003"; 
                
        /// <summary>
        /// A contains test on "DEPNX_001" is true for this value and for W2K12_VDEPNX_001.
        /// </summary>
        public const string W2K12_x16bit_x64DEPNX_001 = "W2K12_x16bit_x64DEPNX_001"; 
                
    }
}
