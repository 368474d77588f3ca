/*
 * Defines the Vista compatibility rule module, a licensed module type that builds twelve rule
 * groups and their rules in Initialise. It also reports the module's name, icons, description,
 * supported report filters, required environment and XSLT. Initialise is the only place here where
 * rule objects are created, so it must run before any rule can contribute results.
 * PreProcessApplications spawns no parallel tasks, so all work is left to the rules. For the
 * summary view the stylesheet comes from the UI culture, with an en-US fallback; every other view
 * defers to Report.GetXSLT.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.VistaModule.OSV;
using BriveTor.ASM.VistaModule.WRP;
using BriveTor.ASM.VistaModule.DEPREC;
using BriveTor.ASM.VistaModule.DRV;
using BriveTor.ASM.VistaModule.UAC;
using BriveTor.ASM.VistaModule.BEST;
using BriveTor.ASM.VistaModule.OBS;
using BriveTor.ASM.VistaModule.ENVIRO;
using BriveTor.ASM.VistaModule.SP1;
using BriveTor.ASM.VistaModule.ANOM;
using BriveTor.ASM.VistaModule.HARDCODEDVISTA;
using BriveTor.ASM.VistaModule.S0I;

namespace BriveTor.ASM.VistaModule
{
    /// <summary>
    /// This attribute fixes the type's GUID, which the GUID override reads back, so changing it
    /// changes the module's identity.
    /// </summary>
    [Guid("E664791A-E718-442a-BA00-7826598225A1")]
    public sealed class VistaRuleModule : RuleModuleLicensing<VistaRuleModule>
    {
        /// <summary>
        /// The two display strings passed to the base are identical. The XML file name is assigned
        /// only after the base constructor has run, so the base constructor never sees this value.
        /// </summary>
        public VistaRuleModule(RuleModuleManager RuleModuleManager, byte[] key)
            : base(RuleModuleManager, "Desktop Compatibility Manager", "Desktop Compatibility Manager")
        {
            _xmlFileName = "asm_vistamodule.xml";
        }

        /// <summary>
        /// Static backing store shared by every instance; nothing in this class assigns it, so
        /// ResourceIcon stays null until some caller sets it.
        /// </summary>
        private static string _ResourceIcon;
        static VistaRuleModule() { }
        public static string ResourceIcon { get { return _ResourceIcon; } set { _ResourceIcon = value; } }

        #region overrides

        /// <summary>
        /// The value is read from the Guid attribute at run time rather than from a stored copy.
        /// </summary>
        public override System.Guid GUID { get { return typeof(VistaRuleModule).GUID; } }

        /// <summary>
        /// Each group is built with this module as its owner, then each rule is created against its
        /// group in the order listed. The rule objects are not kept in any variable here, so their
        /// only lasting effect comes from what their constructors do with the group they are given.
        /// </summary>
        public override void Initialise()
        {
            //Rule
            WRP.WRP wrp = new WRP.WRP(this);
            new WRPF_001(wrp);
            new WRPF_002(wrp);
            new WRPF_003(wrp);
            new WRPF_004(wrp);
            new WRPF_005(wrp);
            new WRPR_001(wrp);
            new WRPR_002(wrp);

            //Rule
            DepComp DepComp = new DepComp(this);
            new CSCC_001(DepComp);
            new CSCC_002(DepComp);
            new DC_003(DepComp);
            new GINA_001(DepComp);
            new GINA_002(DepComp);
            new NET_001(DepComp);
            new NET_002(DepComp);
            new OER_001(DepComp);
            new SEH_001(DepComp);
            new SEH_002(DepComp);
            new SL_001(DepComp);
            new SL_002(DepComp);
            new DEP_005(DepComp);
            new DEP_006(DepComp);
            new DEP_009(DepComp);
            new PERM_001(DepComp);

            //Rule
            OSV.OSV osv = new OSV.OSV(this);
            new OSV_001(osv);
            new OSV_002(osv);

            //Rule
            S0I.S0I s0i = new S0I.S0I(this);
            new S0I_001(s0i);
            new S0I_002(s0i);
            new S0I_003(s0i);

            //Rule
            DRV.DRV drv = new DRV.DRV(this);
            new DRV_001(drv);
            new DRV_002(drv);
            new DRV_003(drv);
            new DRV_004(drv);
            new DRV_007(drv);

            //Rule
            UAC.UAC uac = new UAC.UAC(this);
            new UAC_003a(uac);
            new UAC_003b(uac);
            new UAC_004(uac);
            new UAC_005a(uac);
            new UAC_005b(uac);
            new UAC_005c(uac);
            new UAC_009(uac);
            new UAC_010(uac);
            new UAC_013(uac);
            new UAC_015(uac);
            new UAC_015b(uac);
            new UAC_016(uac);
            new UAC_017(uac);
            new UAC_022(uac);
            new UAC_024a(uac);
            new UAC_024b(uac);

            //Rule
            BEST.BEST best = new BEST.BEST(this);
            new BP_001(best);
            new BP_002(best);
            new BP_003(best);
            new BP_004(best);
            new BP_005(best);

            //Rule
            OBS.OBS obs = new OBS.OBS(this);
            new OBS_WINXP_001(obs);
            new OBS_WINXP_002(obs);
            new OBS_WINXP_003(obs);
            new OBS_WINXP_004(obs);
            new OBS_WIN2000_001(obs);
            new OBS_WIN2000_002(obs);
            new OBS_WIN2000_003(obs);
            new OBS_WIN2000_004(obs);
            new OBS_MISSING_001(obs);
            new OBS_MISSING64_001(obs);

            //Rule
            ENVIRO.ENVIRO enviro = new ENVIRO.ENVIRO(this);
            new ATC_001(enviro);
            new ODBC_001(enviro);
            new VDEPNX_001(enviro);

            //Rule
            SP1.SP1 sp1 = new SP1.SP1(this);
            new IIS_001(sp1);
            new IIS_002(sp1);
            new IIS_003(sp1);

            //Rule
            ANOM.ANOM anom = new ANOM.ANOM(this);
            new MAN_001(anom);

            //Hardcoded paths (Vista)
            HARDCODEDVISTA.HARDCODEDVISTA hardcodedVista = new HARDCODEDVISTA.HARDCODEDVISTA(this);
            new VISTA_HCP_BAT_001(hardcodedVista);
            new VISTA_HCP_CA_001(hardcodedVista);
            new VISTA_HCP_CONFIG_001(hardcodedVista);
            new VISTA_HCP_DIR_001(hardcodedVista);
            new VISTA_HCP_DRLOC_001(hardcodedVista);
            new VISTA_HCP_ENV_001(hardcodedVista);
            new VISTA_HCP_FILE_001(hardcodedVista);
            new VISTA_HCP_INI_001(hardcodedVista);
            new VISTA_HCP_INI_002(hardcodedVista);
            new VISTA_HCP_ODBC_001(hardcodedVista);
            new VISTA_HCP_PROP_001(hardcodedVista);
            new VISTA_HCP_REG_001(hardcodedVista);
            new VISTA_HCP_SCUT_001(hardcodedVista);
            new VISTA_HCP_SCUT_002(hardcodedVista);
            new VISTA_HCP_SCUT_003(hardcodedVista);
            new VISTA_HCP_SERV_001(hardcodedVista);
            new VISTA_HCP_VERB_001(hardcodedVista);
        }

        /// <summary>
        /// Returns the same name for every culture; the culture argument is ignored.
        /// </summary>
        public override string InternalName(CultureInfo culture)
        {
            return "Vista SP2";
        }

        // group - displayed next to the view results button on the module info grid
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            // Each icon method converts a bitmap resource to bytes on every call and ignores the
            // culture.
            return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
        }

        // micro - displayed in email, view explanation
        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_vista);
        }

        // large - displayed in modules GUI
        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_vista_64);
        }

        public override string InternalDescription(CultureInfo culture)
        {
            return "Desktop Compatibility Manager reduces the amount of testing needed for applications and provides detailed information that can be used as the basis for the overall testing plan when migrating to Windows Vista.";
        }

        /// <summary>
        /// Spawn any tasks that are to processed in parallel
        /// The rules themselves cannot be spawned as there may be dependencies
        /// e.g. the executable module needs to run before the detailed executables module
        /// </summary>
        /// <param name="tran">Current transaction</param>
        /// <param name="caller">The caller is asking for all preproc_tasks to be spawned</param>
        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
        }

        /// <summary>
        /// Whether current Rule Module does/doesn't support certain filters for different resolutions
        /// </summary>
        /// <param name="filter_identifier"></param>
        /// <param name="rule_type"></param>
        /// <returns></returns>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            // Defaults to false. Only the seven resolutions listed below can return true, and for
            // them only the two filter GUIDs are accepted.
            bool retVal = false;

            switch (rule_type)
            {
                case RuleModuleManager.Resolution.ByComponent:
                case RuleModuleManager.Resolution.ByFile:
                case RuleModuleManager.Resolution.AppsByFileOrComponent:
                case RuleModuleManager.Resolution.ByRule:
                case RuleModuleManager.Resolution.ApplicationCentric:
                case RuleModuleManager.Resolution.ModuleCentric:
                case RuleModuleManager.Resolution.ResultsSummary:
                    // Guid equality compares values, so the mixed letter case of the two literals
                    // does not affect the match. Both Guids are parsed again on every call.
                    retVal = ((filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A")) ||
                            (filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a")));
                    break;
                default:
                    retVal = false;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// need to filter on target os family in reports?
        /// </summary>
        public override IEnumerable<String> RequiredEnvironments
        {
            get
            {
                // A new single-element array is returned on each get, so a caller that changes it
                // does not change what later callers receive.
                string[] env = { "VistaOS" };
                return env;
            }
        }

        /// <summary>
        /// The culture parameter is not consulted; the summary stylesheet is chosen by the calling
        /// thread's CurrentUICulture instead.
        /// </summary>
        public override String GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            String retVal;

            switch (resolution)
            {
                case RuleModuleManager.Resolution.ResultsSummary:
                    try
                    {
                        // The resource name is built from the UI culture name. For example, fr-FR
                        // gives BriveTor.ASM.VistaModule.vistarulemodule_summary_fr-FR.xslt.
                        retVal = Resource.GetStringResource("BriveTor.ASM.VistaModule." + "vistarulemodule_summary_" + System.Threading.Thread.CurrentThread.CurrentUICulture.Name + ".xslt");
                    }
                    catch (Exception)
                    {
                        // Any exception from the first lookup falls back to the en-US summary. An
                        // exception thrown here is not caught and reaches the caller.
                        retVal = Resource.GetStringResource("BriveTor.ASM.VistaModule." + "vistarulemodule_summary_en-US.xslt");
                    }
                    break;
                default:
                    // Every resolution other than ResultsSummary uses the shared report
                    // stylesheet.
                    retVal = Report.GetXSLT(resolution);
                    break;
            }

            return retVal;
        }
        #endregion
    }
}
