/*
 * Defines the virtualisation rule ids as string constants, each spelled exactly as its own name,
 * plus four static lists, AppV_4_2, AppV_4_5, AppV_4_6SP1 and AppV_5_0, that pick which ids belong
 * to each target. The lists are built from the constants rather than from literals, so a
 * constant's value flows into every list that names it. The three AppV_4_* lists hold the same 106
 * ids in the same order. AppV_5_0 holds 108: it keeps the shared core but swaps some
 * WIN2008R2-suffixed and other entries for WIN2012- and WIN8-suffixed ones. Several constants
 * belong to no list, and no list repeats an id.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Common.RMA.ASM_VirtualisationModule
{
    /// <summary>
    /// The values are compile-time constants, so any other assembly that uses them copies the
    /// string in at build time and keeps the old text until it is rebuilt. The static lists, by
    /// contrast, are read at run time and their contents can change while the program runs.
    /// </summary>
    public class RuleNames
    {
		/// <summary>
		/// This and the next constant are the only names here with no underscore, and neither is
		/// placed in any AppV_* list, so a lookup through those lists never returns them.
		/// </summary>
		public const string MSOfficeFileBaseDetectionRule = "MSOfficeFileBaseDetectionRule";

		public const string MSOfficePropertiesBaseDetectionRule = "MSOfficePropertiesBaseDetectionRule";

        /// <summary>
        /// VCMN_001 to VCMN_004 share their prefix with RuleGroupNames.VCMN. Like VFNT_001,
        /// VDCOM_001 and VDCOM_002 that follow, they are in none of the AppV_* lists.
        /// </summary>
        public const string VCMN_001 = "VCMN_001";
        public const string VCMN_002 = "VCMN_002";
        public const string VCMN_003 = "VCMN_003";
        public const string VCMN_004 = "VCMN_004";
        public const string VFNT_001 = "VFNT_001";
        /// <summary>
        /// VDCOM_001 and VDCOM_002 start with the same letters as VDCOMSVR_001, but only
        /// VDCOMSVR_001 is listed. A prefix test such as StartsWith("VDCOM") would match all three.
        /// </summary>
        public const string VDCOM_001 = "VDCOM_001";
        public const string VDCOM_002 = "VDCOM_002";
        /// <summary>
        /// Every AppV_* list opens with this id, followed by VCrystal_I001.
        /// </summary>
        public const string VDCOMSVR_001  = "VDCOMSVR_001";
        /// <summary>
        /// The mixed case is part of the value. List&lt;string&gt;.Contains and string == compare
        /// ordinally and case-sensitively by default, so "VCRYSTAL_I001" would not match.
        /// </summary>
        public const string VCrystal_I001  = "VCrystal_I001";
        /// <summary>
        /// Shares its opening letters with RuleGroupNames.VDSC but is in none of the AppV_* lists.
        /// </summary>
        public const string VDSCFTA_001 = "VDSCFTA_001";
        /// <summary>
        /// VFTA_2000 through VFTA_XP appear in every list, except VFTA_WIN8, which only AppV_5_0
        /// includes.
        /// </summary>
        public const string VFTA_2000 = "VFTA_2000";
        public const string VFTA_2003 = "VFTA_2003";
        public const string VFTA_2008 = "VFTA_2008";
        public const string VFTA_2008R2 = "VFTA_2008R2";
        public const string VFTA_2012 = "VFTA_2012";
        public const string VFTA_VISTA = "VFTA_VISTA";
        public const string VFTA_WIN7 = "VFTA_WIN7";
        /// <summary>
        /// Only AppV_5_0 contains it, placed between VFTA_WIN7 and VFTA_XP, so the 5.0 list has
        /// nine dated VFTA_ entries against eight in each AppV_4_* list.
        /// </summary>
        public const string VFTA_WIN8 = "VFTA_WIN8";
        public const string VFTA_XP = "VFTA_XP";
        /// <summary>
        /// VIMPORT_001 and the dated VIMPORT_ ids are in every list, except VIMPORT_2012 and
        /// VIMPORT_WIN8, which only AppV_5_0 holds. In the three AppV_4_* lists, VFTA_2012 is
        /// therefore present while VIMPORT_2012 is not.
        /// </summary>
        public const string VIMPORT_001 = "VIMPORT_001";
        public const string VIMPORT_2000 = "VIMPORT_2000";
        public const string VIMPORT_2003 = "VIMPORT_2003";
        public const string VIMPORT_2008 = "VIMPORT_2008";
        public const string VIMPORT_2008R2 = "VIMPORT_2008R2";
        /// <summary>
        /// Only AppV_5_0 lists this and VIMPORT_WIN8, giving it ten VIMPORT_ entries to the eight
        /// in each AppV_4_* list.
        /// </summary>
        public const string VIMPORT_2012 = "VIMPORT_2012";
        public const string VIMPORT_VISTA = "VIMPORT_VISTA";
        public const string VIMPORT_WIN7 = "VIMPORT_WIN7";
        public const string VIMPORT_WIN8 = "VIMPORT_WIN8";
        public const string VIMPORT_XP = "VIMPORT_XP";
        /// <summary>
        /// VJAVA_I001 is in all four lists and VJAVAEXE_I001 in none, while VJAVAEXE_001 further
        /// down is in all four. The "I" belongs to the string, so the two VJAVAEXE ids never equal
        /// each other.
        /// </summary>
        public const string VJAVA_I001 = "VJAVA_I001";
        public const string VJAVAEXE_I001 = "VJAVAEXE_I001";
        /// <summary>
        /// VORACLE_I001, VORACLE_I002, VRPC_I001 and VSAP_I001 appear in all four lists, in this
        /// order, right after VJAVA_I001.
        /// </summary>
        public const string VORACLE_I001 = "VORACLE_I001";
        public const string VORACLE_I002 = "VORACLE_I002";
        public const string VRPC_I001 = "VRPC_I001";
        public const string VSAP_I001 = "VSAP_I001";
        /// <summary>
        /// VCMDLINE_001 to VCMDLINE_005 are in every list. The suffixed variants split by list:
        /// WIN2008R2 appears only in the three AppV_4_* lists, and WIN2012 and WIN8 only in
        /// AppV_5_0. VCOM_ and VFILE_ follow the same split.
        /// </summary>
        public const string VCMDLINE_001 = "VCMDLINE_001";
        public const string VCMDLINE_002 = "VCMDLINE_002";
        public const string VCMDLINE_003 = "VCMDLINE_003";
        public const string VCMDLINE_004 = "VCMDLINE_004";
        public const string VCMDLINE_005 = "VCMDLINE_005";
		/// <summary>
		/// Nothing derives one list from another, so moving one of these suffixed ids into or out
		/// of a target means editing each affected list by hand.
		/// </summary>
		public const string VCMDLINE_WIN2008R2 = "VCMDLINE_WIN2008R2";
        public const string VCMDLINE_WIN2012 = "VCMDLINE_WIN2012";
        public const string VCMDLINE_WIN8 = "VCMDLINE_WIN8";
        /// <summary>
        /// Same pattern as VCMDLINE_: the five numbered ids are in all lists, VCOM_WIN2008R2 is in
        /// the AppV_4_* lists only, and VCOM_WIN2012 and VCOM_WIN8 are in AppV_5_0 only.
        /// </summary>
        public const string VCOM_001 = "VCOM_001";
        public const string VCOM_002 = "VCOM_002";
        public const string VCOM_003 = "VCOM_003";
        public const string VCOM_004 = "VCOM_004";
        public const string VCOM_005 = "VCOM_005";
		public const string VCOM_WIN2008R2 = "VCOM_WIN2008R2";
        public const string VCOM_WIN2012 = "VCOM_WIN2012";
        public const string VCOM_WIN8 = "VCOM_WIN8";
        /// <summary>
        /// In none of the AppV_* lists.
        /// </summary>
        public const string VDEPND_001 = "VDEPND_001";
        /// <summary>
        /// VFILE_001 to VFILE_009 form the longest numbered run, and all nine appear in every list,
        /// ahead of the suffixed VFILE_ variants.
        /// </summary>
        public const string VFILE_001 = "VFILE_001";
        public const string VFILE_002 = "VFILE_002";
        public const string VFILE_003 = "VFILE_003";
        public const string VFILE_004 = "VFILE_004";
        public const string VFILE_005 = "VFILE_005";
        public const string VFILE_006 = "VFILE_006";
        public const string VFILE_007 = "VFILE_007";
        public const string VFILE_008 = "VFILE_008";
        public const string VFILE_009 = "VFILE_009";
		public const string VFILE_WIN2008R2 = "VFILE_WIN2008R2";
        public const string VFILE_WIN2012 = "VFILE_WIN2012";
        public const string VFILE_WIN8 = "VFILE_WIN8";
        /// <summary>
        /// VMAN_001 and VMSOFFICE_001 to VMSOFFICE_004 are in all four lists. The two MSOffice
        /// base-detection names at the top are not tied to them by any code here.
        /// </summary>
        public const string VMAN_001 = "VMAN_001";
        public const string VMSOFFICE_001 = "VMSOFFICE_001";
        public const string VMSOFFICE_002 = "VMSOFFICE_002";
        public const string VMSOFFICE_003 = "VMSOFFICE_003";
        public const string VMSOFFICE_004 = "VMSOFFICE_004";
        /// <summary>
        /// VSIZE_001 is in every list, but VSIZE_002 is only in the three AppV_4_* lists.
        /// </summary>
        public const string VSIZE_001 = "VSIZE_001";
        public const string VSIZE_002 = "VSIZE_002";
        /// <summary>
        /// V64_001 and V64_002 are in the AppV_4_* lists only; AppV_5_0 holds neither.
        /// </summary>
        public const string V64_001 = "V64_001";
        public const string V64_002 = "V64_002";
        public const string VAS_001 = "VAS_001";
        /// <summary>
        /// In none of the AppV_* lists, unlike VAS_001 and VBTM_001 on either side, which are in
        /// all four.
        /// </summary>
        public const string VATC_001 = "VATC_001";
        public const string VBTM_001 = "VBTM_001";
        /// <summary>
        /// VCOMPLUS_001, VCOMPLUS_002 and VCPA_001 are in every list. Note that VCOM_001 is not a
        /// prefix of VCOMPLUS_001, so they never collide as strings.
        /// </summary>
        public const string VCOMPLUS_001 = "VCOMPLUS_001";
        public const string VCOMPLUS_002 = "VCOMPLUS_002";
        public const string VCPA_001 = "VCPA_001";
        /// <summary>
        /// Apart from the two MSOffice names, this is the only id not starting with V, and it is in
        /// none of the lists, so a filter on a leading V skips it.
        /// </summary>
        public const string AVDEPNX_001 = "AVDEPNX_001";
        /// <summary>
        /// VDRV_003 to VDRV_008 are all in every list except VDRV_005, which none of the four
        /// contains; there is no VDRV_001 or VDRV_002.
        /// </summary>
        public const string VDRV_003 = "VDRV_003";
        public const string VDRV_004 = "VDRV_004";
        public const string VDRV_005 = "VDRV_005";
        public const string VDRV_006 = "VDRV_006";
        public const string VDRV_007 = "VDRV_007";
        public const string VDRV_008 = "VDRV_008";
        /// <summary>
        /// VGAC_001, VMAPI_001, VNSUIT_001 and VSBS_001 appear in all four lists, in this order.
        /// </summary>
        public const string VGAC_001 = "VGAC_001";
        public const string VMAPI_001 = "VMAPI_001";
        public const string VNSUIT_001 = "VNSUIT_001";
        public const string VSBS_001 = "VSBS_001";
        /// <summary>
        /// VSCUT_001, VSCUT_002, VSHLXTN_001 and VSRV_001 to VSRV_004 are in every list.
        /// </summary>
        public const string VSCUT_001 = "VSCUT_001";
        public const string VSCUT_002 = "VSCUT_002";
        public const string VSHLXTN_001 = "VSHLXTN_001";
        public const string VSRV_001 = "VSRV_001";
        public const string VSRV_002 = "VSRV_002";
        public const string VSRV_003 = "VSRV_003";
        public const string VSRV_004 = "VSRV_004";
        /// <summary>
        /// VSTARTUP_001, VSTARTUP_002 and VSUR_003 are in all four lists. VSVS_001, on the next
        /// line, is in none.
        /// </summary>
        public const string VSTARTUP_001 = "VSTARTUP_001";
        public const string VSTARTUP_002 = "VSTARTUP_002";
        public const string VSUR_003 = "VSUR_003";
        public const string VSVS_001 = "VSVS_001";
        /// <summary>
        /// VWINSRVC_001 and VODBC_001 to VODBC_005 are in every list.
        /// </summary>
        public const string VWINSRVC_001 = "VWINSRVC_001";
        public const string VODBC_001 = "VODBC_001";
        public const string VODBC_002 = "VODBC_002";
        public const string VODBC_003 = "VODBC_003";
        public const string VODBC_004 = "VODBC_004";
        public const string VODBC_005 = "VODBC_005";
        public const string VENV_001 = "VENV_001";        
        /// <summary>
        /// VFTA_001 to VFTA_003 share the VFTA_ prefix with the dated ids but come later in each
        /// list, after VENV_001, so list order does not group the family.
        /// </summary>
        public const string VFTA_001 = "VFTA_001";
        public const string VFTA_002 = "VFTA_002";
        public const string VFTA_003 = "VFTA_003";
        /// <summary>
        /// VINI_001 and VINI_002 appear in all four lists.
        /// </summary>
        public const string VINI_001 = "VINI_001";
        public const string VINI_002 = "VINI_002";
        /// <summary>
        /// This id is only in the three AppV_4_* lists; AppV_5_0 goes straight from VINI_002 to
        /// VPLGNIE_001.
        /// </summary>
        public const string VPRTCLHANDLERS_001 = "VPRTCLHANDLERS_001";
        /// <summary>
        /// VPLGNIE_001 to VPLGNIE_003 and VPLGNOFF_001 to VPLGNOFF_006 are in every list.
        /// </summary>
        public const string VPLGNIE_001 = "VPLGNIE_001";
        public const string VPLGNIE_002 = "VPLGNIE_002";
        public const string VPLGNIE_003 = "VPLGNIE_003";
        public const string VPLGNOFF_001 = "VPLGNOFF_001";
        public const string VPLGNOFF_002 = "VPLGNOFF_002";
        public const string VPLGNOFF_003 = "VPLGNOFF_003";
        public const string VPLGNOFF_004 = "VPLGNOFF_004";
        public const string VPLGNOFF_005 = "VPLGNOFF_005";
        public const string VPLGNOFF_006 = "VPLGNOFF_006";
        /// <summary>
        /// VJAVAEXE_001, VPLGJAVA_001, VPLGNET_001, VRTC_001 and VRTVB_001 appear in all four
        /// lists, in this order.
        /// </summary>
        public const string VJAVAEXE_001 = "VJAVAEXE_001";
        public const string VPLGJAVA_001 = "VPLGJAVA_001";
        public const string VPLGNET_001 = "VPLGNET_001";
        public const string VRTC_001 = "VRTC_001";
        public const string VRTVB_001 = "VRTVB_001";
        /// <summary>
        /// This is the last entry of each of the four lists.
        /// </summary>
        public const string VOLDMSI_001 = "VOLDMSI_001";

        // List of 4.2 rules
        public static List<string> AppV_4_2 = new List<string>()
        {
            RuleNames.VDCOMSVR_001,
            RuleNames.VCrystal_I001,
            RuleNames.VFTA_2000,
            RuleNames.VFTA_2003,
            RuleNames.VFTA_2008,
            RuleNames.VFTA_2008R2,
            RuleNames.VFTA_2012,
            RuleNames.VFTA_VISTA,
            RuleNames.VFTA_WIN7,
            RuleNames.VFTA_XP,
            RuleNames.VIMPORT_001,
            RuleNames.VIMPORT_2000,
            RuleNames.VIMPORT_2003,
            RuleNames.VIMPORT_2008,
            RuleNames.VIMPORT_2008R2,
            RuleNames.VIMPORT_VISTA,
            RuleNames.VIMPORT_WIN7,
            RuleNames.VIMPORT_XP,
            RuleNames.VJAVA_I001,
            RuleNames.VORACLE_I001,
            RuleNames.VORACLE_I002,
            RuleNames.VRPC_I001,
            RuleNames.VSAP_I001,
            RuleNames.VCMDLINE_001,
            RuleNames.VCMDLINE_002,
            RuleNames.VCMDLINE_003,
            RuleNames.VCMDLINE_004,
            RuleNames.VCMDLINE_005,
			RuleNames.VCMDLINE_WIN2008R2,
            RuleNames.VCOM_001,
            RuleNames.VCOM_002,
            RuleNames.VCOM_003,
            RuleNames.VCOM_004,
            RuleNames.VCOM_005,
			RuleNames.VCOM_WIN2008R2,
            RuleNames.VFILE_001,
            RuleNames.VFILE_002,
            RuleNames.VFILE_003,
            RuleNames.VFILE_004,
            RuleNames.VFILE_005,
            RuleNames.VFILE_006,
            RuleNames.VFILE_007,
            RuleNames.VFILE_008,
            RuleNames.VFILE_009,
			RuleNames.VFILE_WIN2008R2,
            RuleNames.VMAN_001,
            RuleNames.VMSOFFICE_001,
            RuleNames.VMSOFFICE_002,
            RuleNames.VMSOFFICE_003,
            RuleNames.VMSOFFICE_004,
            RuleNames.VSIZE_001,
            RuleNames.VSIZE_002,
            RuleNames.V64_001,
            RuleNames.V64_002,
            RuleNames.VAS_001,
            RuleNames.VBTM_001,
            RuleNames.VCOMPLUS_001,
            RuleNames.VCOMPLUS_002,
            RuleNames.VCPA_001,
            RuleNames.VDRV_003,
            RuleNames.VDRV_004,
            RuleNames.VDRV_006,
            RuleNames.VDRV_007,
            RuleNames.VDRV_008,
            RuleNames.VGAC_001,
            RuleNames.VMAPI_001,
            RuleNames.VNSUIT_001,
            RuleNames.VSBS_001,
            RuleNames.VSCUT_001,
            RuleNames.VSCUT_002,
            RuleNames.VSHLXTN_001,
            RuleNames.VSRV_001,
            RuleNames.VSRV_002,
            RuleNames.VSRV_003,
            RuleNames.VSRV_004,
            RuleNames.VSTARTUP_001,
            RuleNames.VSTARTUP_002,
            RuleNames.VSUR_003,
            RuleNames.VWINSRVC_001,
            RuleNames.VODBC_001,
            RuleNames.VODBC_002,
            RuleNames.VODBC_003,
            RuleNames.VODBC_004,
            RuleNames.VODBC_005,
            RuleNames.VENV_001,
            RuleNames.VFTA_001,
            RuleNames.VFTA_002,
            RuleNames.VFTA_003, 
            RuleNames.VINI_001,
            RuleNames.VINI_002,
            RuleNames.VPRTCLHANDLERS_001,
            RuleNames.VPLGNIE_001,
            RuleNames.VPLGNIE_002,
            RuleNames.VPLGNIE_003,
            RuleNames.VPLGNOFF_001,
            RuleNames.VPLGNOFF_002,
            RuleNames.VPLGNOFF_003,
            RuleNames.VPLGNOFF_004,
            RuleNames.VPLGNOFF_005,
            RuleNames.VPLGNOFF_006,
            RuleNames.VJAVAEXE_001,
            RuleNames.VPLGJAVA_001,
            RuleNames.VPLGNET_001,
            RuleNames.VRTC_001,
            RuleNames.VRTVB_001,
            RuleNames.VOLDMSI_001
        };
        /// <summary>
        /// Holds the same 106 ids in the same order as AppV_4_2, but as a separate List instance,
        /// so adding to or removing from one leaves the other unchanged. As a public static field
        /// that is not readonly, it is shared process-wide and can even be replaced outright.
        /// </summary>
        public static List<string> AppV_4_5 = new List<string>()
        {
            RuleNames.VDCOMSVR_001,
            RuleNames.VCrystal_I001,
            RuleNames.VFTA_2000,
            RuleNames.VFTA_2003,
            RuleNames.VFTA_2008,
            RuleNames.VFTA_2008R2,
            RuleNames.VFTA_2012,
            RuleNames.VFTA_VISTA,
            RuleNames.VFTA_WIN7,
            RuleNames.VFTA_XP,
            RuleNames.VIMPORT_001,
            RuleNames.VIMPORT_2000,
            RuleNames.VIMPORT_2003,
            RuleNames.VIMPORT_2008,
            RuleNames.VIMPORT_2008R2,
            RuleNames.VIMPORT_VISTA,
            RuleNames.VIMPORT_WIN7,
            RuleNames.VIMPORT_XP,
            RuleNames.VJAVA_I001,            
            RuleNames.VORACLE_I001,
            RuleNames.VORACLE_I002,
            RuleNames.VRPC_I001,
            RuleNames.VSAP_I001,
            RuleNames.VCMDLINE_001,
            RuleNames.VCMDLINE_002,
            RuleNames.VCMDLINE_003,
            RuleNames.VCMDLINE_004,
            RuleNames.VCMDLINE_005,
			RuleNames.VCMDLINE_WIN2008R2,
            RuleNames.VCOM_001,
            RuleNames.VCOM_002,
            RuleNames.VCOM_003,
            RuleNames.VCOM_004,
            RuleNames.VCOM_005,
			RuleNames.VCOM_WIN2008R2,
            RuleNames.VFILE_001,
            RuleNames.VFILE_002,
            RuleNames.VFILE_003,
            RuleNames.VFILE_004,
            RuleNames.VFILE_005,
            RuleNames.VFILE_006,
            RuleNames.VFILE_007,
            RuleNames.VFILE_008,
            RuleNames.VFILE_009,
			RuleNames.VFILE_WIN2008R2,
            RuleNames.VMAN_001,
            RuleNames.VMSOFFICE_001,
            RuleNames.VMSOFFICE_002,
            RuleNames.VMSOFFICE_003,
            RuleNames.VMSOFFICE_004,
            RuleNames.VSIZE_001,
            RuleNames.VSIZE_002,
            RuleNames.V64_001,
            RuleNames.V64_002,
            RuleNames.VAS_001,            
            RuleNames.VBTM_001,
            RuleNames.VCOMPLUS_001,
            RuleNames.VCOMPLUS_002,
            RuleNames.VCPA_001,            
            RuleNames.VDRV_003,
            RuleNames.VDRV_004,            
            RuleNames.VDRV_006,
            RuleNames.VDRV_007,
            RuleNames.VDRV_008,
            RuleNames.VGAC_001,
            RuleNames.VMAPI_001,
            RuleNames.VNSUIT_001,
            RuleNames.VSBS_001,
            RuleNames.VSCUT_001,
            RuleNames.VSCUT_002,
            RuleNames.VSHLXTN_001,
            RuleNames.VSRV_001,
            RuleNames.VSRV_002,
            RuleNames.VSRV_003,
            RuleNames.VSRV_004,
            RuleNames.VSTARTUP_001,
            RuleNames.VSTARTUP_002,
            RuleNames.VSUR_003,            
            RuleNames.VWINSRVC_001,
            RuleNames.VODBC_001,
            RuleNames.VODBC_002,
            RuleNames.VODBC_003,
            RuleNames.VODBC_004,
            RuleNames.VODBC_005,
            RuleNames.VENV_001,
            RuleNames.VFTA_001,
            RuleNames.VFTA_002,
            RuleNames.VFTA_003, 
            RuleNames.VINI_001,
            RuleNames.VINI_002,
            RuleNames.VPRTCLHANDLERS_001,
            RuleNames.VPLGNIE_001,
            RuleNames.VPLGNIE_002,
            RuleNames.VPLGNIE_003,
            RuleNames.VPLGNOFF_001,
            RuleNames.VPLGNOFF_002,
            RuleNames.VPLGNOFF_003,
            RuleNames.VPLGNOFF_004,
            RuleNames.VPLGNOFF_005,
            RuleNames.VPLGNOFF_006,
            RuleNames.VJAVAEXE_001,
            RuleNames.VPLGJAVA_001,
            RuleNames.VPLGNET_001,
            RuleNames.VRTC_001,
            RuleNames.VRTVB_001,
            RuleNames.VOLDMSI_001
        };

		        /// <summary>
		        /// This is another element-for-element copy of AppV_4_2 (106 ids) in its own List
		        /// instance. An id added for the AppV_4_* targets has to be added to all three
		        /// lists separately.
		        /// </summary>
		        public static List<string> AppV_4_6SP1 = new List<string>()
        {
            RuleNames.VDCOMSVR_001,
            RuleNames.VCrystal_I001,
            RuleNames.VFTA_2000,
            RuleNames.VFTA_2003,
            RuleNames.VFTA_2008,
            RuleNames.VFTA_2008R2,
            RuleNames.VFTA_2012,
            RuleNames.VFTA_VISTA,
            RuleNames.VFTA_WIN7,
            RuleNames.VFTA_XP,
            RuleNames.VIMPORT_001,
            RuleNames.VIMPORT_2000,
            RuleNames.VIMPORT_2003,
            RuleNames.VIMPORT_2008,
            RuleNames.VIMPORT_2008R2,
            RuleNames.VIMPORT_VISTA,
            RuleNames.VIMPORT_WIN7,
            RuleNames.VIMPORT_XP,
            RuleNames.VJAVA_I001,            
            RuleNames.VORACLE_I001,
            RuleNames.VORACLE_I002,
            RuleNames.VRPC_I001,
            RuleNames.VSAP_I001,
            RuleNames.VCMDLINE_001,
            RuleNames.VCMDLINE_002,
            RuleNames.VCMDLINE_003,
            RuleNames.VCMDLINE_004,
            RuleNames.VCMDLINE_005,
			RuleNames.VCMDLINE_WIN2008R2,
            RuleNames.VCOM_001,
            RuleNames.VCOM_002,
            RuleNames.VCOM_003,
            RuleNames.VCOM_004,
            RuleNames.VCOM_005,
			RuleNames.VCOM_WIN2008R2,
            RuleNames.VFILE_001,
            RuleNames.VFILE_002,
            RuleNames.VFILE_003,
            RuleNames.VFILE_004,
            RuleNames.VFILE_005,
            RuleNames.VFILE_006,
            RuleNames.VFILE_007,
            RuleNames.VFILE_008,
            RuleNames.VFILE_009,
			RuleNames.VFILE_WIN2008R2,
            RuleNames.VMAN_001,
            RuleNames.VMSOFFICE_001,
            RuleNames.VMSOFFICE_002,
            RuleNames.VMSOFFICE_003,
            RuleNames.VMSOFFICE_004,
            RuleNames.VSIZE_001,
            RuleNames.VSIZE_002,
            RuleNames.V64_001,
            RuleNames.V64_002,
            RuleNames.VAS_001,            
            RuleNames.VBTM_001,
            RuleNames.VCOMPLUS_001,
            RuleNames.VCOMPLUS_002,
            RuleNames.VCPA_001,            
            RuleNames.VDRV_003,
            RuleNames.VDRV_004,            
            RuleNames.VDRV_006,
            RuleNames.VDRV_007,
            RuleNames.VDRV_008,
            RuleNames.VGAC_001,
            RuleNames.VMAPI_001,
            RuleNames.VNSUIT_001,
            RuleNames.VSBS_001,
            RuleNames.VSCUT_001,
            RuleNames.VSCUT_002,
            RuleNames.VSHLXTN_001,
            RuleNames.VSRV_001,
            RuleNames.VSRV_002,
            RuleNames.VSRV_003,
            RuleNames.VSRV_004,
            RuleNames.VSTARTUP_001,
            RuleNames.VSTARTUP_002,
            RuleNames.VSUR_003,            
            RuleNames.VWINSRVC_001,
            RuleNames.VODBC_001,
            RuleNames.VODBC_002,
            RuleNames.VODBC_003,
            RuleNames.VODBC_004,
            RuleNames.VODBC_005,
            RuleNames.VENV_001,
            RuleNames.VFTA_001,
            RuleNames.VFTA_002,
            RuleNames.VFTA_003, 
            RuleNames.VINI_001,
            RuleNames.VINI_002,
            RuleNames.VPRTCLHANDLERS_001,
            RuleNames.VPLGNIE_001,
            RuleNames.VPLGNIE_002,
            RuleNames.VPLGNIE_003,
            RuleNames.VPLGNOFF_001,
            RuleNames.VPLGNOFF_002,
            RuleNames.VPLGNOFF_003,
            RuleNames.VPLGNOFF_004,
            RuleNames.VPLGNOFF_005,
            RuleNames.VPLGNOFF_006,
            RuleNames.VJAVAEXE_001,
            RuleNames.VPLGJAVA_001,
            RuleNames.VPLGNET_001,
            RuleNames.VRTC_001,
            RuleNames.VRTVB_001,
            RuleNames.VOLDMSI_001
        };
		
            /// <summary>
            /// The list has 108 ids. It drops VCMDLINE_WIN2008R2, VCOM_WIN2008R2, VFILE_WIN2008R2,
            /// VSIZE_002, V64_001, V64_002 and VPRTCLHANDLERS_001 from the 106, and adds VFTA_WIN8,
            /// VIMPORT_2012, VIMPORT_WIN8 and the WIN2012 and WIN8 variants of VCMDLINE_, VCOM_ and
            /// VFILE_: 106 − 7 + 9 = 108.
            /// </summary>
            public static List<string> AppV_5_0 = new List<string>()
        {
            RuleNames.VDCOMSVR_001,
            RuleNames.VCrystal_I001,
            RuleNames.VFTA_2000,
            RuleNames.VFTA_2003,
            RuleNames.VFTA_2008,
            RuleNames.VFTA_2008R2,
            RuleNames.VFTA_2012,
            RuleNames.VFTA_VISTA,
            RuleNames.VFTA_WIN7,
            RuleNames.VFTA_WIN8,
            RuleNames.VFTA_XP,
            RuleNames.VIMPORT_001,
            RuleNames.VIMPORT_2000,
            RuleNames.VIMPORT_2003,
            RuleNames.VIMPORT_2008,
            RuleNames.VIMPORT_2008R2,
            RuleNames.VIMPORT_2012,
            RuleNames.VIMPORT_VISTA,
            RuleNames.VIMPORT_WIN7,
            RuleNames.VIMPORT_WIN8,
            RuleNames.VIMPORT_XP,
            RuleNames.VJAVA_I001,            
            RuleNames.VORACLE_I001,
            RuleNames.VORACLE_I002,
            RuleNames.VRPC_I001,
            RuleNames.VSAP_I001,
            RuleNames.VCMDLINE_001,
            RuleNames.VCMDLINE_002,
            RuleNames.VCMDLINE_003,
            RuleNames.VCMDLINE_004,
            RuleNames.VCMDLINE_005,
            RuleNames.VCMDLINE_WIN2012,
            RuleNames.VCMDLINE_WIN8,
            RuleNames.VCOM_001,
            RuleNames.VCOM_002,
            RuleNames.VCOM_003,
            RuleNames.VCOM_004,
            RuleNames.VCOM_005,
			RuleNames.VCOM_WIN2012,
            RuleNames.VCOM_WIN8,
            RuleNames.VFILE_001,
            RuleNames.VFILE_002,
            RuleNames.VFILE_003,
            RuleNames.VFILE_004,
            RuleNames.VFILE_005,
            RuleNames.VFILE_006,
            RuleNames.VFILE_007,
            RuleNames.VFILE_008,
            RuleNames.VFILE_009,
			RuleNames.VFILE_WIN2012,
            RuleNames.VFILE_WIN8,
            RuleNames.VMAN_001,
            RuleNames.VMSOFFICE_001,
            RuleNames.VMSOFFICE_002,
            RuleNames.VMSOFFICE_003,
            RuleNames.VMSOFFICE_004,
            RuleNames.VSIZE_001,
            RuleNames.VAS_001,
            RuleNames.VBTM_001,
            RuleNames.VCOMPLUS_001,
            RuleNames.VCOMPLUS_002,
            RuleNames.VCPA_001,
            RuleNames.VDRV_003,
            RuleNames.VDRV_004,
            RuleNames.VDRV_006,
            RuleNames.VDRV_007,
            RuleNames.VDRV_008,
            RuleNames.VGAC_001,
            RuleNames.VMAPI_001,
            RuleNames.VNSUIT_001,
            RuleNames.VSBS_001,
            RuleNames.VSCUT_001,
            RuleNames.VSCUT_002,
            RuleNames.VSHLXTN_001,
            RuleNames.VSRV_001,
            RuleNames.VSRV_002,
            RuleNames.VSRV_003,
            RuleNames.VSRV_004,
            RuleNames.VSTARTUP_001,
            RuleNames.VSTARTUP_002,
            RuleNames.VSUR_003,
            RuleNames.VWINSRVC_001,
            RuleNames.VODBC_001,
            RuleNames.VODBC_002,
            RuleNames.VODBC_003,
            RuleNames.VODBC_004,
            RuleNames.VODBC_005,
            RuleNames.VENV_001,
            RuleNames.VFTA_001,
            RuleNames.VFTA_002,
            RuleNames.VFTA_003, 
            RuleNames.VINI_001,
            RuleNames.VINI_002,
            RuleNames.VPLGNIE_001,
            RuleNames.VPLGNIE_002,
            RuleNames.VPLGNIE_003,
            RuleNames.VPLGNOFF_001,
            RuleNames.VPLGNOFF_002,
            RuleNames.VPLGNOFF_003,
            RuleNames.VPLGNOFF_004,
            RuleNames.VPLGNOFF_005,
            RuleNames.VPLGNOFF_006,
            RuleNames.VJAVAEXE_001,
            RuleNames.VPLGJAVA_001,
            RuleNames.VPLGNET_001,
            RuleNames.VRTC_001,
            RuleNames.VRTVB_001,
            RuleNames.VOLDMSI_001
        };

    }
}
