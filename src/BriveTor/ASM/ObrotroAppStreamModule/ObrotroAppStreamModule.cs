/*
 * Defines a rule module on the RuleModuleLicensing base that supplies its display name,
 * description, icons, required environments, supported report filters and summary stylesheet to
 * the surrounding framework. Initialise builds the module's rule tree: each rule group is created
 * with this module as its parent, and each rule is then created with its group, so every group
 * must exist before its rules. ResourceIcon is a static value shared by every instance. GetXSLT
 * handles only the summary resolution itself, choosing a culture-specific stylesheet resource and
 * falling back to the default one when loading throws; every other resolution is passed to the
 * shared Report code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;
using BriveTor.ASM.ObrotroAppStreamModule.CASPLGN;
using BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM;
using BriveTor.ASM.ObrotroAppStreamModule.CASNODE;
using BriveTor.ASM.ObrotroAppStreamModule.CASINTLNK;
using BriveTor.ASM.ObrotroAppStreamModule.CASDCOM;
using BriveTor.ASM.ObrotroAppStreamModule.AIE;
using BriveTor.ASM.ObrotroAppStreamModule.CASOS;
using BriveTor.ASM.ObrotroAppStreamModule.CASLIMIT;
using BriveTor.ASM.ObrotroAppStreamModule.CASFTA;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Threading;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.ObrotroAppStreamModule
{
    /// <summary>
    /// The GUID property reads this attribute through typeof(...).GUID, so editing this value
    /// changes the identifier the module reports everywhere that property is used.
    /// </summary>
    [Guid("F15E266E-7042-4d80-93E7-C280E9CCD15C")]
    public sealed class ObrotroAppStreamModule : RuleModuleLicensing<ObrotroAppStreamModule>
    {
        /// <summary>
        /// Backing field for ResourceIcon; because it is static, one value is shared by all
        /// instances of the module.
        /// </summary>
        private static string _ResourceIcon;


        /// <summary>
        /// Empty static constructor, so _ResourceIcon stays null until some caller assigns
        /// ResourceIcon.
        /// </summary>
        static ObrotroAppStreamModule()
        {
        }

        /// <summary>
        /// Passes the same text as both name arguments to the base constructor, then sets the XML
        /// file name.
        /// </summary>
        public ObrotroAppStreamModule(RuleModuleManager RuleModuleManager, byte[] key)
            : base(RuleModuleManager, "Virtualisation Manager", "Virtualisation Manager")
        {
            // _xmlFileName is not declared in this class, so it is inherited; this sets it to the
            // module's XML file name.
            _xmlFileName = "asm_citrixappstreamingmodule.xml";

        }

        /// <summary>
        /// Plain static get/set over _ResourceIcon with no checks: null is accepted, and a value
        /// set through any instance is seen by all of them.
        /// </summary>
        public static string ResourceIcon
        {
            get
            {
                return ObrotroAppStreamModule._ResourceIcon;
            }
            set
            {
                ObrotroAppStreamModule._ResourceIcon = value;
            }
        }

        /// <summary>
        /// Derived from the Guid attribute on the class rather than stored, so it is the same for
        /// every instance.
        /// </summary>
        public override Guid GUID
        {
            get { return typeof(ObrotroAppStreamModule).GUID; }
        }

        /// <summary>
        /// Holds the text last built by ReleaseNotes; it is null until that method runs and is
        /// overwritten on each call.
        /// </summary>
        private string relNote;

        /// <summary>
        /// Fixed at false for this module whatever its state.
        /// </summary>
        public override bool RequiresApplicationRelationships
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds groups and rules in dependency order: each group takes this module, and each rule
        /// takes the group variable declared above it.
        /// </summary>
        public override void Initialise()
        {
            // A rule line placed above its group's declaration would not compile, because it uses
            // the group local before that local exists.
            AIE.AIE aie = new AIE.AIE(this);
            // These locals are not read again after construction, so each line's only effect is
            // the constructor call itself.
            AIE.CAS_NOLINK_001 aieCas_nolink_001 = new AIE.CAS_NOLINK_001(aie);
            AIE.CAS_REBOOT_001 aieCas_reboot_001 = new AIE.CAS_REBOOT_001(aie);
            AIE.CAS_WIN_NAME_001 aieCas_win_name_001 = new AIE.CAS_WIN_NAME_001(aie);

            // The CASMHL group has the most rules here, twenty-five in all.
            CASMHL.CASMHL casmhl = new CASMHL.CASMHL(this);
            CASMHL.CAS16B_001 casmhlCas16b_001 = new CASMHL.CAS16B_001(casmhl);
            CASMHL.CAS64_001 casmhlCas64_001 = new CASMHL.CAS64_001(casmhl);
            CASMHL.CAS64_002 casmhlCas64_002 = new CASMHL.CAS64_002(casmhl);
            CASMHL.CASAS_001 casmhlCasas_001 = new CASMHL.CASAS_001(casmhl);
            CASMHL.CASDRV_003 casmhlCasdrv_003 = new CASMHL.CASDRV_003(casmhl);
            CASMHL.CASDRV_004 casmhlCasdrv_004 = new CASMHL.CASDRV_004(casmhl);
            CASMHL.CASDRV_006 casmhlCasdrv_006 = new CASMHL.CASDRV_006(casmhl);
            CASMHL.CASDRV_007 casmhlCasdrv_007 = new CASMHL.CASDRV_007(casmhl);
            CASMHL.CASDRV_008 casmhlCasdrv_008 = new CASMHL.CASDRV_008(casmhl);
            CASMHL.CASSHLXTN_001 casmhlCasshlxtn_001 = new CASMHL.CASSHLXTN_001(casmhl);
            CASMHL.CASCPA_001 casmhlCascpa_001 = new CASMHL.CASCPA_001(casmhl);
            CASMHL.CASSTARTUP_001 casmhlCasstartup_001 = new CASMHL.CASSTARTUP_001(casmhl);
            CASMHL.CASSTARTUP_002 casmhlCasstartup_002 = new CASMHL.CASSTARTUP_002(casmhl);
            CASMHL.CASBTM_001 casmhlCasbtm_001 = new CASMHL.CASBTM_001(casmhl);
            CASMHL.CASCOMPLUS_001 casmhlCascomplus_001 = new CASMHL.CASCOMPLUS_001(casmhl);
            CASMHL.CASCOMPLUS_002 casmhlCascomplus_002 = new CASMHL.CASCOMPLUS_002(casmhl);
            CASMHL.CASSBS_001 casmhlCassbs_001 = new CASMHL.CASSBS_001(casmhl);
            CASMHL.CASSCUT_001 casmhlCasscut_001 = new CASMHL.CASSCUT_001(casmhl);
            CASMHL.CASSCUT_002 casmhlCasscut_002 = new CASMHL.CASSCUT_002(casmhl);
            CASMHL.CASSUR_003 casmhlCassur_003 = new CASMHL.CASSUR_003(casmhl);
            CASMHL.CASSRV_001 casmhlCassrv_001 = new CASMHL.CASSRV_001(casmhl);
            CASMHL.CASSRV_002 casmhlCassrv_002 = new CASMHL.CASSRV_002(casmhl);
            CASMHL.CASSRV_003 casmhlCassrv_003 = new CASMHL.CASSRV_003(casmhl);
            CASMHL.CASSRV_004 casmhlCassrv_004 = new CASMHL.CASSRV_004(casmhl);
            CASMHL.CASMAPI_001 casmhlCasmapi_001 = new CASMHL.CASMAPI_001(casmhl);

            // The CASPLGN group gets six CASPLGNOFF rules followed by three CASPLGNIE rules.
            CASPLGN.CASPLGN casplgn = new CASPLGN.CASPLGN(this);
            CASPLGN.CASPLGNOFF_001 casplgnCasplgnoff_001 = new CASPLGN.CASPLGNOFF_001(casplgn);
            CASPLGN.CASPLGNOFF_002 casplgnCasplgnoff_002 = new CASPLGN.CASPLGNOFF_002(casplgn);
            CASPLGN.CASPLGNOFF_003 casplgnCasplgnoff_003 = new CASPLGN.CASPLGNOFF_003(casplgn);
            CASPLGN.CASPLGNOFF_004 casplgnCasplgnoff_004 = new CASPLGN.CASPLGNOFF_004(casplgn);
            CASPLGN.CASPLGNOFF_005 casplgnCasplgnoff_005 = new CASPLGN.CASPLGNOFF_005(casplgn);
            CASPLGN.CASPLGNOFF_006 casplgnCasplgnoff_006 = new CASPLGN.CASPLGNOFF_006(casplgn);
            CASPLGN.CASPLGNIE_001 casplgnCasplgnie_001 = new CASPLGN.CASPLGNIE_001(casplgn);
            CASPLGN.CASPLGNIE_002 casplgnCasplgnie_002 = new CASPLGN.CASPLGNIE_002(casplgn);
            CASPLGN.CASPLGNIE_003 casplgnCasplgnie_003 = new CASPLGN.CASPLGNIE_003(casplgn);

            // The CASINTLNK group takes the command-line, file and COM rules, each set ending in a
            // separate WIN2008R2 class.
            CASINTLNK.CASINTLNK casintlnk = new CASINTLNK.CASINTLNK(this);
            CASINTLNK.CASCMDLINE_001 casintlnkCascmdline_001 = new CASINTLNK.CASCMDLINE_001(casintlnk);
            CASINTLNK.CASCMDLINE_002 casintlnkCascmdline_002 = new CASINTLNK.CASCMDLINE_002(casintlnk);
            CASINTLNK.CASCMDLINE_003 casintlnkCascmdline_003 = new CASINTLNK.CASCMDLINE_003(casintlnk);
            CASINTLNK.CASCMDLINE_004 casintlnkCascmdline_004 = new CASINTLNK.CASCMDLINE_004(casintlnk);
            CASINTLNK.CASCMDLINE_005 casintlnkCascmdline_005 = new CASINTLNK.CASCMDLINE_005(casintlnk);
            CASINTLNK.CASCMDLINE_WIN2008R2 casintlnkCascmdline_win2008r2 = new CASINTLNK.CASCMDLINE_WIN2008R2(casintlnk);
            CASINTLNK.CASFILE_001 casintlnkCasfile_001 = new CASINTLNK.CASFILE_001(casintlnk);
            CASINTLNK.CASFILE_002 casintlnkCasfile_002 = new CASINTLNK.CASFILE_002(casintlnk);
            CASINTLNK.CASFILE_003 casintlnkCasfile_003 = new CASINTLNK.CASFILE_003(casintlnk);
            CASINTLNK.CASFILE_004 casintlnkCasfile_004 = new CASINTLNK.CASFILE_004(casintlnk);
            CASINTLNK.CASFILE_005 casintlnkCasfile_005 = new CASINTLNK.CASFILE_005(casintlnk);
            CASINTLNK.CASFILE_006 casintlnkCasfile_006 = new CASINTLNK.CASFILE_006(casintlnk);
            CASINTLNK.CASFILE_007 casintlnkCasfile_007 = new CASINTLNK.CASFILE_007(casintlnk);
            CASINTLNK.CASFILE_008 casintlnkCasfile_008 = new CASINTLNK.CASFILE_008(casintlnk);
            CASINTLNK.CASFILE_009 casintlnkCasfile_009 = new CASINTLNK.CASFILE_009(casintlnk);
            CASINTLNK.CASFILE_WIN2008R2 casintlnkCasfile_win2008r2 = new CASINTLNK.CASFILE_WIN2008R2(casintlnk);
            CASINTLNK.CASCOM_001 casintlnkCascom_001 = new CASINTLNK.CASCOM_001(casintlnk);
            CASINTLNK.CASCOM_002 casintlnkCascom_002 = new CASINTLNK.CASCOM_002(casintlnk);
            CASINTLNK.CASCOM_003 casintlnkCascom_003 = new CASINTLNK.CASCOM_003(casintlnk);
            CASINTLNK.CASCOM_004 casintlnkCascom_004 = new CASINTLNK.CASCOM_004(casintlnk);
            CASINTLNK.CASCOM_005 casintlnkCascom_005 = new CASINTLNK.CASCOM_005(casintlnk);
            CASINTLNK.CASCOM_WIN2008R2 casintlnkCascom_win2008r2 = new CASINTLNK.CASCOM_WIN2008R2(casintlnk);

            // The runtime group gets five rules, each built from casruntim.
            CASRUNTIM.CASRUNTIM casruntim = new CASRUNTIM.CASRUNTIM(this);
            CASRUNTIM.CASPLGJAVA_001 casruntimCasplgjava_001 = new CASRUNTIM.CASPLGJAVA_001(casruntim);
            CASRUNTIM.CASPLGJAVAEXE_001 casruntimCasplgjavaexe_001 = new CASRUNTIM.CASPLGJAVAEXE_001(casruntim);
            CASRUNTIM.CASPLGNET_001 casruntimCasplgnet_001 = new CASRUNTIM.CASPLGNET_001(casruntim);
            CASRUNTIM.CASRTVB_001 casruntimCasrtvb_001 = new CASRUNTIM.CASRTVB_001(casruntim);
            CASRUNTIM.CASRTC_001 casruntimCasrtc_001 = new CASRUNTIM.CASRTC_001(casruntim);

            // The CASDCOM group is given one rule.
            CASDCOM.CASDCOM casdcom = new CASDCOM.CASDCOM(this);
            CASDCOM.CASDCOMSVR_001 casdcomCasdcomsvr_001 = new CASDCOM.CASDCOMSVR_001(casdcom);

            
            // The CASOS group gets one environment rule and two INI rules.
            CASOS.CASOS casos = new CASOS.CASOS(this);

            CASOS.CASENV_001 casosCasenv_001 = new CASOS.CASENV_001(casos);
            CASOS.CASINI_001 casosCasini_001 = new CASOS.CASINI_001(casos);
            CASOS.CASINI_002 casosCasini_002 = new CASOS.CASINI_002(casos);

            //CasLimit
            CASLIMIT.CASLIMIT casLimit = new CASLIMIT.CASLIMIT(this);

            // The variable names here differ in style from the class names; only the class named
            // after new decides which rule is built.
            CASLIMIT.CASSIZE_001 casLimitCAS_LIMIT_SIZE001 = new CASLIMIT.CASSIZE_001(casLimit);
            CASLIMIT.CASSIZE_002 casLimitCAS_LIMIT_SIZE002 = new CASLIMIT.CASSIZE_002(casLimit);





            // The CASAGG group collects the largest mixed set: per-product rules, then CASIMPORT
            // and CASFTA rules per platform suffix.
            CASAGG.CASAGG casAgg = new CASAGG.CASAGG(this);

            CASAGG.CASJAVAEXE_I001 casAggCAS_JAVAEXE_I001 = new CASAGG.CASJAVAEXE_I001(casAgg);
            CASAGG.CASJAVA_I001 casAggCAS_JAVA_I001 = new CASAGG.CASJAVA_I001(casAgg);
            CASAGG.CASRPC_I001 casAggCAS_RPC_I001 = new CASAGG.CASRPC_I001(casAgg);
            CASAGG.CASORACLE_I001 casAggCAS_ORACLE_I001 = new CASAGG.CASORACLE_I001(casAgg);
            CASAGG.CASORACLE_I002 casAggCAS_ORACLE_I002 = new CASAGG.CASORACLE_I002(casAgg);
            CASAGG.CASCrystal_I001 casAggCAS_CRYSTAL_I001 = new CASAGG.CASCrystal_I001(casAgg);
            CASAGG.CASSAP_I001 casAggCAS_SAP_I001 = new CASAGG.CASSAP_I001(casAgg);

            // One CASIMPORT class exists per platform suffix; each is a separate type, so every
            // suffix needs its own line here.
            CASAGG.CASIMPORT_001 casAggCAS_IMPORTexports_I001 = new CASAGG.CASIMPORT_001(casAgg);
            CASAGG.CASIMPORT_2000 casAggCasImport2000 = new CASAGG.CASIMPORT_2000(casAgg);
            CASAGG.CASIMPORT_2003 casAggCasImport2003 = new CASAGG.CASIMPORT_2003(casAgg);
            CASAGG.CASIMPORT_2008 casAggCasImport2008 = new CASAGG.CASIMPORT_2008(casAgg);
            CASAGG.CASIMPORT_2008R2 casAggCasImport2008R2 = new CASAGG.CASIMPORT_2008R2(casAgg);
            CASAGG.CASIMPORT_VISTA casAggCasImport_VISTA = new CASAGG.CASIMPORT_VISTA(casAgg);
            CASAGG.CASIMPORT_WIN7 casAggCasImport_WIN7 = new CASAGG.CASIMPORT_WIN7(casAgg);
            CASAGG.CASIMPORT_XP casAggCasImport_XP = new CASAGG.CASIMPORT_XP(casAgg);

            // The CASFTA_ rules are constructed with casAgg as their parent, not with an instance
            // of the CASFTA group class.
            CASAGG.CASFTA_2000 casAggCasFTA_2000 = new CASAGG.CASFTA_2000(casAgg);
            CASAGG.CASFTA_2003 casAggCasFTA_2003 = new CASAGG.CASFTA_2003(casAgg);
            CASAGG.CASFTA_2008 casAggCasFTA_2008 = new CASAGG.CASFTA_2008(casAgg);
            CASAGG.CASFTA_2008R2 casAggCasFTA_2008R2 = new CASAGG.CASFTA_2008R2(casAgg);
            CASAGG.CASFTA_VISTA casAggCasFTA_VISTA = new CASAGG.CASFTA_VISTA(casAgg);
            CASAGG.CASFTA_WIN7 casAggCasFTA_WIN7 = new CASAGG.CASFTA_WIN7(casAgg);
            CASAGG.CASFTA_XP casAggCasFTA_XP = new CASAGG.CASFTA_XP(casAgg);

        }

        /// <summary>
        /// Returns one fixed name whatever culture is passed.
        /// </summary>
        public override string InternalName(CultureInfo culture)
        {
            return "XenApp Streamed";
        }

        /// <summary>
        /// Converts a bitmap from Images to bytes on each call; the group icon uses the 16x16
        /// manager image.
        /// </summary>
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.obrotro_mgr_16x16);
        }

        /// <summary>
        /// Small module icon, converted from its bitmap on every call and the same for every
        /// culture.
        /// </summary>
        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_xenapp);
        }

        /// <summary>
        /// Large icon taken from the 64-pixel module image and converted the same way as the other
        /// icons.
        /// </summary>
        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_xenapp_64);
        }

        /// <summary>
        /// Returns one fixed English description for every culture.
        /// </summary>
        public override string InternalDescription(CultureInfo culture)
        {
            return "Obrotro App streaming reduces the amount of republishing needed for applications. It provides detailed information that can be used as an upfront guide to help you publish applications correctly the first time.";
        }

        /// <summary>
        /// Overrides the base hook with an empty body, so this module performs no work of its own
        /// in this step.
        /// </summary>
        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

        }

        

        /// <summary>
        /// Declared without override; it writes fixed text into relNote and returns that same
        /// string for any culture.
        /// </summary>
        public string ReleaseNotes(CultureInfo culture)
        {
            relNote = "This module covers the Obrotro Application Streaming " ;
            return relNote;
        }

        /// <summary>
        /// Support needs both a listed resolution and one of two fixed filter GUIDs. For example,
        /// Summary with the first GUID gives true, Summary with any other GUID gives false, and a
        /// resolution outside the list gives false whatever the GUID.
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            bool supported = false;

            switch (rule_type)
            {
                case RuleModuleManager.Resolution.All:
                case RuleModuleManager.Resolution.Custom:
                case RuleModuleManager.Resolution.Fresh:
                case RuleModuleManager.Resolution.Scripts:
                case RuleModuleManager.Resolution.Summary:
                case RuleModuleManager.Resolution.Virtualise:
                    // Both GUIDs are parsed on every call; Guid equality compares values, so the
                    // mixed letter case of the two strings does not matter.
                    supported = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") || filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
                    break;

                // Any resolution not listed above is reported as unsupported.
                default:
                    supported = false;
                    break;
            }

            return supported;
        }

        /// <summary>
        /// Returns a new six-entry array on each read, so no caller can change what the next caller
        /// receives.
        /// </summary>
        public override IEnumerable<string> RequiredEnvironments
        {
            get
            {
                return new string[] { "XPOS", "Server2003OS", "VistaOS", "Vista64", "Server2008OS", "Win7OS" };
            }
        }

        /// <summary>
        /// Provides the XSLT for the summary
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            // Only Summary is resolved here; all other resolutions take the default branch.
            string xslt;
            switch (resolution)
            {
                case RuleModuleManager.Resolution.Summary:
                    //Xslt in different language
                    try
                    {
                        // The culture comes from the current thread's UI culture, not from the
                        // culture argument; LCID 1033 (en-US) uses the resource name without a
                        // suffix.
                        if (1033 == System.Threading.Thread.CurrentThread.CurrentUICulture.LCID)
                        {
                            xslt = Resource.GetStringResource(string.Format("BriveTor.ASM.ObrotroAppStreamModule.citrixappstreammodule_summary.xslt"));
                        }
                        else
                        {
                            // Other cultures append the culture name, so fr-FR asks for a name
                            // ending _summary_fr-FR.xslt. If this lookup throws, the catch loads
                            // the unsuffixed stylesheet instead.
                            xslt = Resource.GetStringResource(string.Format("BriveTor.ASM.ObrotroAppStreamModule.citrixappstreammodule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
                        }
                    }
                    catch (Exception)
                    {
                        //Switch to default language --English
                        xslt = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.citrixappstreammodule_summary.xslt");
                    }
                    break;
                // Every non-summary resolution uses the shared Report.GetXSLT, with no culture
                // handling in this class.
                default:
                    //Do the processing in default report class
                    xslt = Report.GetXSLT(resolution);
                    break;
            }

            // Holds whichever stylesheet text the chosen branch loaded.
            return xslt;
        }
    }

}
