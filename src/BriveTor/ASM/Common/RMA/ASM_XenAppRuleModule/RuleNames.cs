/*
 * Declares this module's rule identifier strings as const fields, each value matching its field
 * name, so the values are unique within the class. Families are marked by a prefix, most of them
 * starting with T. Some are split by the years 2003, 2008 and 2008R2 inside the name rather than
 * only by a trailing number. No field links a name to one of the group constants.
 */
namespace BriveTor.ASM.Common.RMA.ASM_XenAppRuleModule
{
    public class RuleNames
    {

        /// <summary>
        /// TOLAPF_ and TOLAPR_ have no sequence number. The year alone tells the six values apart,
        /// and each family covers 2003, 2008 and 2008R2.
        /// </summary>
        public const string TOLAPF_2003 = "TOLAPF_2003";
                
        public const string TOLAPF_2008 = "TOLAPF_2008";
                
        public const string TOLAPF_2008R2 = "TOLAPF_2008R2";
                
        public const string TOLAPR_2003 = "TOLAPR_2003";
                
        public const string TOLAPR_2008 = "TOLAPR_2008";
                
        public const string TOLAPR_2008R2 = "TOLAPR_2008R2";


        public const string IS_001 = "IS_001";
                   
        public const string IS_002 = "IS_002";
                   
        public const string IS_003 = "IS_003";
                   

        public const string TAUDIO_001 = "TAUDIO_001";
                
        public const string TAUDIO_002 = "TAUDIO_002";


        public const string TDOS_001 = "TDOS_001";


        public const string TDRV_001 = "TDRV_001";
                
        public const string TDRV_002 = "TDRV_002";
                

        public const string TGINA_001 = "TGINA_001";
                
        public const string TGINA_002 = "TGINA_002";


        public const string TMSG_001 = "TMSG_001";


        public const string TNET_001 = "TNET_001";


        public const string TSAWARE_001 = "TSAWARE_001";
                

        public const string TVXD_001 = "TVXD_001";


        public const string TWAIN_001 = "TWAIN_001";


        /// <summary>
        /// The CPU_, DISK_, MEM_ and NET_BYTES_ entries each end in _001. NET_BYTES_001 differs
        /// from the Vista module's NET_001, so the two never compare equal.
        /// </summary>
        public const string CPU_CTXTSWITCH_001 = "CPU_CTXTSWITCH_001";

        public const string CPU_PROCCNT_001 = "CPU_PROCCNT_001";

        public const string CPU_PROCINT_001 = "CPU_PROCINT_001";

        public const string CPU_PROCPERC_001 = "CPU_PROCPERC_001";

        public const string CPU_THREADCNT_001 = "CPU_THREADCNT_001";


        public const string DISK_PERCTIME_001 = "DISK_PERCTIME_001";

        public const string DISK_PERCFREE_001 = "DISK_PERCFREE_001";


        public const string MEM_BYTESFREE_001 = "MEM_BYTESFREE_001";

        public const string MEM_PAGEPERC_001 = "MEM_PAGEPERC_001";


        public const string NET_BYTES_001 = "NET_BYTES_001";


        public const string T16_001 = "T16_001";
                

        public const string TGFX_001 = "TGFX_001";


        /// <summary>
        /// Only the two TS_ values share the prefix TS_. TSAWARE_001, TSECURITY_ and TSR_ have no
        /// underscore after TS, so a prefix test on TS_ picks out just these two.
        /// </summary>
        public const string TS_ACTIVE_001 = "TS_ACTIVE_001";


        public const string TS_INACTIVE_001 = "TS_INACTIVE_001";


        public const string ALL_001 = "ALL_001";


        public const string TLPU_001 = "TLPU_001";
                
        public const string TLPU_002 = "TLPU_002";
                

        public const string TPERM_001 = "TPERM_001";
                
        public const string TPERM_002 = "TPERM_002";
                

        /// <summary>
        /// TFILE_ and TREG_ each split into 2003 and 2008 blocks with 001 and 002, plus RAW_001 and
        /// VIOL_001. Unlike TOLAPF_, neither has a 2008R2 block.
        /// </summary>
        public const string TFILE_2003_001 = "TFILE_2003_001";
                
        public const string TFILE_2003_002 = "TFILE_2003_002";
                

        public const string TFILE_2008_001 = "TFILE_2008_001";
                
        public const string TFILE_2008_002 = "TFILE_2008_002";
                

        public const string TFILE_RAW_001 = "TFILE_RAW_001";


        public const string TFILE_VIOL_001 = "TFILE_VIOL_001";


        public const string TREG_2003_001 = "TREG_2003_001";
                
        public const string TREG_2003_002 = "TREG_2003_002";
                

        public const string TREG_2008_001 = "TREG_2008_001";
                
        public const string TREG_2008_002 = "TREG_2008_002";
                

        public const string TREG_RAW_001 = "TREG_RAW_001";


        public const string TREG_VIOL_001 = "TREG_VIOL_001";


        public const string TSECURITY_001 = "TSECURITY_001";
                
        public const string TSECURITY_002 = "TSECURITY_002";
                

        /// <summary>
        /// TSR_ has one entry each for 2003 and 2008 and, like TFILE_ and TREG_, none for 2008R2.
        /// </summary>
        public const string TSR_2003_001 = "TSR_2003_001";


        public const string TSR_2008_001 = "TSR_2008_001";


	}
}
