/*
 * Registers the Windows 7 compatibility rule groups and their rules, and gives the rule framework
 * the module's names, icons, description, report-filter policy and summary stylesheet. The
 * constructor passes the display names to the licensing base class and sets the XML file name.
 * Initialise then builds each group with this module and creates its rules with that group. When a
 * report is produced, ReportSupportsFilter decides whether the module takes part for a resolution
 * and filter. GetXSLT picks the stylesheet: a localized embedded summary for ALL_FIXES and the
 * report default otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Win7Logo
{
    /// <summary>
    /// GUID returns typeof(Win7Module).GUID, which for a type carrying GuidAttribute is the value
    /// given here, so changing this attribute changes the module's identity.
    /// </summary>
    [Guid("49DFA6CA-FB0E-4ab7-B7A3-5D35879AE0DC")]
    public sealed class Win7Module : RuleModuleLicensing<Win7Module>
    {
        #region Constructor

        /// <summary>
        /// Both display strings given to the base are the same text; _xmlFileName is set only after
        /// the base constructor has run.
        /// </summary>
        public Win7Module(
            RuleModuleManager RuleModuleManager, byte[] key)
            : base(RuleModuleManager, "Desktop Compatibility Manager", "Desktop Compatibility Manager")
        {
            _xmlFileName = "asm_win7.xml";
        }

        #endregion

        /// <summary>
        /// Static, so one value is shared by all instances of the module; this class only stores
        /// and returns it.
        /// </summary>
        static private String _ResourceIcon;
        static public String ResourceIcon { get { return _ResourceIcon; } set { _ResourceIcon = value; } }
        public override Guid GUID { get { return typeof(Win7Module).GUID; } }

        /// <summary>
        /// This method provides a hook to initialise the processor data used
        /// It is called during the construction phase of the RuleModuleManager 
        /// </summary>
        public override void Initialise()
        {
            // Each group is constructed with this module before its rules, because every rule
            // constructor takes the group object. The rule instances are not kept in locals, so
            // the group passed in is their only link from this method. The WRP7 group gets seven
            // rules, WRP7R_001 among them.
            WRP7.WRP7 group_wrp = new WRP7.WRP7(this);
            new WRP7.WRP7F_001(group_wrp);
            new WRP7.WRP7F_002(group_wrp);
            new WRP7.WRP7F_003(group_wrp);
            new WRP7.WRP7F_004(group_wrp);
            new WRP7.WRP7F_005(group_wrp);
            new WRP7.WRP7R_001(group_wrp);
            new WRP7.WRP7R_002(group_wrp);

            DEPREC7.DepComp7 group_dep = new DEPREC7.DepComp7(this);
            new DEPREC7.W7_CSCC_001(group_dep);
            new DEPREC7.W7_CSCC_002(group_dep);
            new DEPREC7.W7_DC_003(group_dep);
            new DEPREC7.W7_GINA_001(group_dep);
            new DEPREC7.W7_GINA_002(group_dep);
            new DEPREC7.W7_NET_001(group_dep);
            new DEPREC7.W7_NET_002(group_dep);
            new DEPREC7.W7_OER_001(group_dep);
            new DEPREC7.W7_SEH_001(group_dep);
            new DEPREC7.W7_SEH_002(group_dep);
            new DEPREC7.W7_SL_001(group_dep);
            new DEPREC7.W7_SL_002(group_dep);
            new DEPREC7.W7_DEP_005(group_dep);
            new DEPREC7.W7_DEP_006(group_dep);
            new DEPREC7.W7_DEP_009(group_dep);
            new DEPREC7.W7_PERM_001(group_dep);
            new DEPREC7.W7_OE_001(group_dep);
            new DEPREC7.W7_OE_002(group_dep);
            new DEPREC7.W7_OE_003(group_dep);
            new DEPREC7.DOTNET7_001(group_dep);
            new DEPREC7.DOTNET7_002(group_dep);
            new DEPREC7.W7REG_REFLECT_001(group_dep);
            new DEPREC7.W7_MSAGENT_001(group_dep);
            
            OSV7.OSV7 group_osv = new OSV7.OSV7(this);
            new OSV7.W7_OSV_001(group_osv);
            new OSV7.W7_OSV_002(group_osv);

            S0I7.S0I7 group_s0i = new S0I7.S0I7(this);
            new S0I7.W7_S0I_001(group_s0i);
            new S0I7.W7_S0I_002(group_s0i);
            new S0I7.W7_S0I_003(group_s0i);

            DRV7L.DRV7 group_drv = new DRV7L.DRV7(this);
            new DRV7L.W7_DRV_001(group_drv);
            new DRV7L.W7_DRV_002(group_drv);
            new DRV7L.W7_DRV_003(group_drv);
            new DRV7L.W7_DRV_004(group_drv);
            new DRV7L.W7_DRV_007(group_drv);
            new DRV7L.W7_DRV_008(group_drv);

            UAC7.UAC7 group_uac = new UAC7.UAC7(this);
            // Rules whose names end in a, b or c share a number but are separate classes, each
            // constructed on its own with the same group.
            new UAC7.W7_UAC_003a(group_uac);
            new UAC7.W7_UAC_003b(group_uac);
            new UAC7.W7_UAC_004(group_uac);
            new UAC7.W7_UAC_005a(group_uac);
            new UAC7.W7_UAC_005b(group_uac);
            new UAC7.W7_UAC_005c(group_uac);
            new UAC7.W7_UAC_009(group_uac);
            new UAC7.W7_UAC_010(group_uac);
            new UAC7.W7_UAC_013(group_uac);
            new UAC7.W7_UAC_015(group_uac);
            new UAC7.W7_UAC_015b(group_uac);
            new UAC7.W7_UAC_016(group_uac);
            new UAC7.W7_UAC_017(group_uac);
            new UAC7.W7_UAC_022(group_uac);
            new UAC7.W7_UAC_024a(group_uac);
            new UAC7.W7_UAC_024b(group_uac);

            BEST7.BEST7 group_best = new BEST7.BEST7(this);
            new BEST7.W7_BP_001(group_best);
            new BEST7.W7_BP_002(group_best);
            new BEST7.W7_BP_003(group_best);
            new BEST7.W7_BP_004(group_best);
            new BEST7.W7_BP_005(group_best);

            OBS7.OBS7 group_obs = new OBS7.OBS7(this);
            new OBS7.OBS7_WINVISTA_001(group_obs);
            new OBS7.OBS7_WINVISTA_002(group_obs);
            new OBS7.OBS7_WINVISTA_003(group_obs);
            new OBS7.OBS7_WINVISTA_004(group_obs);
            new OBS7.OBS7_WINXP_001(group_obs);
            new OBS7.OBS7_WINXP_002(group_obs);
            new OBS7.OBS7_WINXP_003(group_obs);
            new OBS7.OBS7_WINXP_004(group_obs);
            new OBS7.OBS7_WIN2000_001(group_obs);
            new OBS7.OBS7_WIN2000_002(group_obs);
            new OBS7.OBS7_WIN2000_003(group_obs);
            new OBS7.OBS7_WIN2000_004(group_obs);
            new OBS7.OBS7_MISSING_001(group_obs);
            new OBS7.OBS7_MISSING64_001(group_obs);

            ENVIRO7.ENVIRO7 group_envir = new ENVIRO7.ENVIRO7(this);
            new ENVIRO7.W7_ATC_001(group_envir);
            new ENVIRO7.W7_ODBC_001(group_envir);
            new ENVIRO7.W7_VDEPNX_001(group_envir);
            new ENVIRO7.W7_IIS_001(group_envir);
            new ENVIRO7.W7_IIS_002(group_envir);
            new ENVIRO7.W7_IIS_003(group_envir);
            new ENVIRO7.W7_APPINIT_001(group_envir);
            new ENVIRO7.W7_APPINIT_002(group_envir);
            new ENVIRO7.W7_MSMQ_001(group_envir);
            new ENVIRO7.W7_WSK_001(group_envir);

            // ANOM7 is the only group here that receives a single rule.
            ANOM7.ANOM7 ANOM7_group = new ANOM7.ANOM7(this);
            new ANOM7.MAN7_001(ANOM7_group);

            HARDCODED7.HARDCODED7 group_hc = new HARDCODED7.HARDCODED7(this);
            new HARDCODED7.W7_HCP_BAT_001(group_hc);
            new HARDCODED7.W7_HCP_CA_001(group_hc);
            new HARDCODED7.W7_HCP_CONFIG_001(group_hc);
            new HARDCODED7.W7_HCP_DIR_001(group_hc);
            new HARDCODED7.W7_HCP_DRLOC_001(group_hc);
            new HARDCODED7.W7_HCP_ENV_001(group_hc);
            new HARDCODED7.W7_HCP_FILE_001(group_hc);
            new HARDCODED7.W7_HCP_INI_001(group_hc);
            new HARDCODED7.W7_HCP_INI_002(group_hc);
            new HARDCODED7.W7_HCP_ODBC_001(group_hc);
            new HARDCODED7.W7_HCP_PROP_001(group_hc);
            new HARDCODED7.W7_HCP_REG_001(group_hc);
            new HARDCODED7.W7_HCP_SCUT_001(group_hc);
            new HARDCODED7.W7_HCP_SCUT_002(group_hc);
            new HARDCODED7.W7_HCP_SCUT_003(group_hc);
            new HARDCODED7.W7_HCP_SERV_001(group_hc);
            new HARDCODED7.W7_HCP_VERB_001(group_hc);

            DEPLOY7.DEPLOY7 group_deploy = new DEPLOY7.DEPLOY7(this);
            new DEPLOY7.W7_MSI_DEPLOY_001(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_002(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_003(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_004(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_005(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_006(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_007(group_deploy);
            new DEPLOY7.W7_MSI_DEPLOY_008(group_deploy);

            GLOBAL7.GLOBAL7 group_global = new GLOBAL7.GLOBAL7(this);
            // These classes echo some HARDCODED7 rule names but are different types, given the
            // global group instead.
            new GLOBAL7.W7_GLOB_CACLS(group_global);
            new GLOBAL7.W7_GLOB_ICACLS(group_global);
            new GLOBAL7.W7_GLOB_SETACL(group_global);
            new GLOBAL7.W7_GLOB_LOCK(group_global);
            new GLOBAL7.W7_GLOB_HCP_CA_001(group_global);
            new GLOBAL7.W7_GLOB_HCP_DRLOC_001(group_global);
            new GLOBAL7.W7_GLOB_HCP_FILE_001(group_global);
            new GLOBAL7.W7_GLOB_HCP_INI_001(group_global);
            new GLOBAL7.W7_GLOB_HCP_PROP_001(group_global);

            // OFFICE7 is the last of fourteen groups, so every group handed to a rule in this
            // method was created earlier in the same method.
            OFFICE7.OFFICE7 group_office = new OFFICE7.OFFICE7(this);
            new OFFICE7.W7_OFF_CONTENT_001(group_office);
            new OFFICE7.W7_OFF_PLGN_001(group_office);
            new OFFICE7.W7_OFF_PLGN_002(group_office);
            new OFFICE7.W7_OFF_PLGN_003(group_office);
            new OFFICE7.W7_OFF_PLGN_004(group_office);
            new OFFICE7.W7_OFF_PLGN_005(group_office);
            new OFFICE7.W7_OFF_PLGN_006(group_office);
        }





        /// <summary>
        /// The culture argument is ignored, so every culture gets the same name; the icon and
        /// description methods below ignore it too.
        /// </summary>
        public override string InternalName(CultureInfo culture) { return "Windows 7"; }

        /// <summary>
        /// Each icon is converted from an image resource on every call; nothing is cached.
        /// </summary>
        public override byte[] GroupMicroIcon(CultureInfo culture) { return Resource.GetBytesFromBitmap(Win7.Images.ico_mod_compat_16x16); }
        public override byte[] MicroIcon(CultureInfo culture) { return Resource.GetBytesFromBitmap(Win7.Images.module_win7); }
        public override byte[] LargeIcon(CultureInfo culture) { return Resource.GetBytesFromBitmap(Win7.Images.module_win7_64); }
        public override string InternalDescription(CultureInfo culture) { return "Desktop Compatibility Manager reduces the amount of testing needed for applications and provides detailed information that can be used as the basis for the overall testing plan when migrating to Windows 7."; }

        /// <summary>
        /// Empty, so the module does no preparation before its rules process applications.
        /// </summary>
        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller) { }

        /// <summary>
        /// Checks the filter type against the rule's resolution, returns true if this rule is applicable to this filter
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            // Seven resolutions accept exactly two filter GUIDs, and every other resolution,
            // listed or falling to default, returns false. For example, INSTALLER with the first
            // GUID gives true, INSTALLER with any other GUID gives false, and BPA gives false
            // whatever the GUID.
            bool retval = false;
            switch (rule_type)
            {
                case RuleModuleManager.Resolution.CODE_CHANGES:
                case RuleModuleManager.Resolution.INSTALLER:
                case RuleModuleManager.Resolution.RUNTIME_ENV:
                case RuleModuleManager.Resolution.CODE_SCANNER:
                case RuleModuleManager.Resolution.ALL_FIXES:
                case RuleModuleManager.Resolution.PRE_INSTALL:
                case RuleModuleManager.Resolution.WRAPPING:
                    // The GUIDs are parsed from text on each call and compared by value, so letter
                    // case in the strings does not matter.
                    retval = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") // "Computer Level Media"
                        || filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a")); // Win7 OS
                    break;

                //DO NOT show for these report types explicitly...
                case RuleModuleManager.Resolution.BPA:
                // These cases share the default branch's result.
                case RuleModuleManager.Resolution.ANOMALIES:
                case RuleModuleManager.Resolution.CORRELATION:
                case RuleModuleManager.Resolution.NONE:
                case RuleModuleManager.Resolution.OBSOLETE:
                default:
                    retval = false;
                    break;
            }
            return retval;
        }
        /// <summary>
        /// A new one-element array is returned on every call.
        /// </summary>
        public override IEnumerable<string> RequiredEnvironments { get { return new string[] { "Win7OS" }; } }

        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            // Only ALL_FIXES uses the module's own summary stylesheet; all other resolutions go to
            // Report.GetXSLT without regard to culture.
            if (resolution == RuleModuleManager.Resolution.ALL_FIXES)
            {
                try
                {
                    // The resource name comes from the current thread's UI culture, not from the
                    // culture argument: for fr-FR it looks up win7_summary_fr-FR.xslt. Any
                    // exception from that lookup falls back to the en-US stylesheet, and a failure
                    // there propagates to the caller.
                    return Resource.GetStringResource(string.Format("BriveTor.ASM.Win7.win7_summary_{0}.xslt", Thread.CurrentThread.CurrentUICulture.Name));
                }
                catch (Exception) { return Resource.GetStringResource("BriveTor.ASM.Win7.win7_summary_en-US.xslt"); }
            }
            else
                return Report.GetXSLT(resolution);
        }
    }
}
