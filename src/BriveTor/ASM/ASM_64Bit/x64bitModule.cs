using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

using System.Runtime.InteropServices;

using System.Globalization;

using System.Collections.Generic;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.ASM_64Bit.x64bit;
using BriveTor.ASM.ASM_64Bit.x16Bit;
using BriveTor.ASM.ASM_64Bit.DEPREC;
using BriveTor.ASM.ASM_64Bit.x32DRV;
using BriveTor.ASM.ASM_64Bit.OSV64;
using BriveTor.ASM.ASM_64Bit.HARDCODEDx64;


namespace BriveTor.ASM.ASM_64Bit
{




    /// <summary>
    /// GUID returns this attribute's value, so changing it changes the module's identity.
    /// </summary>
    [Guid("CAC03CB1-9F86-4281-8850-65C9C5FA85FF")]
    public sealed class x64BitModule : RuleModuleLicensing<x64BitModule>
    {


        static x64BitModule()
        {
        }
        public x64BitModule(RuleModuleManager RuleModuleManager, byte[] key)
            : base(
            RuleModuleManager: RuleModuleManager,
            product_identifier: "64bit Manager",
            product_name: "64bit Manager")
        {

            // Names the xml file read for this module; the product identifier and name above are
            // fixed.
            _xmlFileName = "asm_64bit.xml";
        }


        private static string _ResourceIcon;

        public static string ResourceIcon
        {
            get { return _ResourceIcon; }
            set { _ResourceIcon = value; }
        }
        public override Guid GUID
        {
            get { return typeof(x64BitModule).GUID; }
        }
        /// <summary>
        /// Each rule is created only for what its constructor does with the group it is given; no
        /// instance is kept here. DRV_001 and x64_SHELL32_001 reuse Server 2008 R2 checks.
        /// </summary>
        public override void Initialise()
        {
            // rulegroups are defined here
            var rule_group_16bit = new BriveTor.ASM.ASM_64Bit.x16Bit.x16Bit(this);
            new x16_001(rule_group_16bit);
            new x16_002(rule_group_16bit);
            new x16_003(rule_group_16bit);
            new xDOS_001(rule_group_16bit);
            new x64DEPNX_001(rule_group_16bit);

            var rule_group_deprec = new DEPREC64(this);
            new xPAE_001(rule_group_deprec);
            var rule_group_x32 = new x32DRV.x32DRV(this);
            new DRVSYS_001(rule_group_x32);
            new DRVx64_001(rule_group_x32);
            new DRVx64_002(rule_group_x32);
            new DRVx64_002a(rule_group_x32);
            new x32_001(rule_group_x32);
            new x32_002(rule_group_x32);
            new x32_003(rule_group_x32);
            var rule_group_osv = new OSV64.OSV64(this);
            new x64_OSV_001(rule_group_osv);
            var rule_group_shell = new SHELL(this);
            new x64_SHELL32_001(rule_group_shell);
            new x64_SHELL32_001b(rule_group_shell);
            var rule_group_hard = new HARDCODEDx64.HARDCODEDx64(this);
            new x64_HCP_BAT_001(rule_group_hard);
            new x64_HCP_CA_001(rule_group_hard);
            new x64_HCP_CONFIG_001(rule_group_hard);
            new x64_HCP_DIR_001(rule_group_hard);
            new x64_HCP_DRLOC_001(rule_group_hard);
            new x64_HCP_ENV_001(rule_group_hard);
            new x64_HCP_FILE_001(rule_group_hard);
            new x64_HCP_INI_001(rule_group_hard);
            new x64_HCP_ODBC_001(rule_group_hard);
            new x64_HCP_PROP_001(rule_group_hard);
            new x64_HCP_REG_001(rule_group_hard);
            new x64_HCP_SCUT_001(rule_group_hard);
            new x64_HCP_SCUT_002(rule_group_hard);
            new x64_HCP_SCUT_003(rule_group_hard);
            new x64_HCP_SERV_001(rule_group_hard);
            new x64_HCP_VERB_001(rule_group_hard);
            

        }

        public override string InternalName(CultureInfo culture)
        {
            return "64 Bit";
        }

        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
        }

        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_x64bit);
        }

        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_x64bit_64);
        }

        public override string InternalDescription(CultureInfo culture)
        {
            return "64 Bit Manager can determine which applications will not work on a 64 bit platform and which ones require further testing.";
        }

        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
        }

        /// <summary>
        /// True only for these six resolutions and only for the two x64 filter identifiers; every
        /// other case gives false.
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            bool retVal = false;
            switch (rule_type)
            {
                case RuleModuleManager.Resolution.ApplicationsWithIssues:
                case RuleModuleManager.Resolution.ApplicationsWithoutIssues:
                case RuleModuleManager.Resolution.PrerequisiteApplications:
                case RuleModuleManager.Resolution.PrivateAssembly:
                case RuleModuleManager.Resolution.AllApplicationsWithStatus:
                case RuleModuleManager.Resolution.Summary:
                    retVal = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") || //X64
                                      filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a") //X64 New
                                      );
                    break;
                default:
                    retVal = false;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// There are no dependencies on other modules
        /// </summary>
        public override IEnumerable<string> RequiredEnvironments { get { return new string[0]; } }




        /// <summary>
        /// Only the summary has its own stylesheet; every other resolution uses the base report's.
        /// </summary>
        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            string xslt;

            switch (resolution)
            {
                case RuleModuleManager.Resolution.Summary:

                    try
                    {
                        // 1033 is en-US, which uses the unsuffixed resource. Other cultures append
                        // the culture name, e.g. de-DE gives x64BitModule_summary_de-DE.xslt.
                        if (CultureInfo.CurrentUICulture.LCID == 1033)
                        {
                            xslt = Resource.GetStringResource("BriveTor.ASM.ASM_64Bit.x64BitModule_summary.xslt");
                        }
                        else
                        {
                            xslt = Resource.GetStringResource(
                                string.Format("BriveTor.ASM.ASM_64Bit.x64BitModule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure loading a localized stylesheet falls back to the default
                        // one.
                        xslt = Resource.GetStringResource("BriveTor.ASM.ASM_64Bit.x64BitModule_summary.xslt");
                    }


                    break;

                default://for everythign else, use the base report implementation. 
                    xslt = Report.GetXSLT(resolution);
                    break;
            }

            return xslt;
        }


    }
}
