using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic;
using BriveTor.MSI;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Win2008R2
{
    //Uniquely define the class with the GUID attribute
    [Guid("792D37E3-1FDB-48eb-9305-23FCDF053753")]
    public sealed class Win2008R2Module : RuleModuleLicensing<Win2008R2Module>
    {
        #region Principle Rule Module elements
        /// <summary>
        /// Shared by all instances and null until some caller assigns it.
        /// </summary>
        private static string _ResourceIcon = null;
        /// <summary>
        /// An explicit static constructor, even an empty one, stops the type being marked
        /// beforefieldinit, so static fields are initialised on first use of the type.
        /// </summary>
        static Win2008R2Module()
        {
        }

        /// <summary>
        /// The same string is passed as both names, and _xmlFileName names the module's XML
        /// definition file.
        /// </summary>
        public Win2008R2Module(RuleModuleManager RuleModuleManager, byte[] key)
            : base(RuleModuleManager, "Server Compatibility Manager", "Server Compatibility Manager")
        {
            _xmlFileName = "ASM_Win2008R2.xml";
        }

        /// <summary>
        /// Static, so a value set through any instance is seen by every instance.
        /// </summary>
        public static string ResourceIcon
        {
            get
            {
                return _ResourceIcon;
            }
            set
            {
                _ResourceIcon = value;
            }
        }

        /// <summary>
        /// Read from the [Guid] attribute on this class, so editing that attribute changes the
        /// module's identity.
        /// </summary>
        public override Guid GUID
        {
            get
            {
                return typeof(Win2008R2Module).GUID;
            }
        }

        #endregion
        /// <summary>
        //Define the groups and rule. Its tow nesting Groups down to be consistent with the underlying architecture.
        //In most cases the parents will be coded as such and the children will match the underlying structure closely.
        /// </summary>
        public override void Initialise()
        {
            //Wrapper Rules
            WRP8R2.WRP8R2 rule_folder1_1 = new WRP8R2.WRP8R2(this);
            // The created rule objects are not kept here. Constructing a rule with its group is
            // what ties it to the group, so deleting a line drops that rule from the module.
            new WRP8R2.W2K8R2_WRPF_001(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPF_002(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPF_003(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPF_004(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPF_005(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPR_001(rule_folder1_1);
            new WRP8R2.W2K8R2_WRPR_002(rule_folder1_1);

            // Deprecated Components Rules
            DEPREC8R2.DepComp8R2 rule_folder1_2 = new DEPREC8R2.DepComp8R2(this);
            new DEPREC8R2.W2K8R2_DOTNET_001(rule_folder1_2);                    //cs cw
            new DEPREC8R2.W2K8R2_DOTNET_002(rule_folder1_2);                    //cs cw
            new DEPREC8R2.W2K8R2_CSCC_001(rule_folder1_2);                      //cs cw
            new DEPREC8R2.W2K8R2_CSCC_002(rule_folder1_2);                      //cs cw
            new DEPREC8R2.W2K8R2_DC_003(rule_folder1_2);                        //cs cw Digital Cash Interfaces
            new DEPREC8R2.W2K8R2_GINA_001(rule_folder1_2);                      //cs cw
            new DEPREC8R2.W2K8R2_GINA_002(rule_folder1_2);                      //cs cw
            new DEPREC8R2.W2K8R2_NET_001(rule_folder1_2);                       //cs cw
            new DEPREC8R2.W2K8R2_NET_002(rule_folder1_2);                       //cs cw
            new DEPREC8R2.W2K8R2_OER_001(rule_folder1_2);                       //cs cw Outlook Express 
            new DEPREC8R2.W2K8R2_SEH_001(rule_folder1_2);                       //cs cw Copy services Component
            new DEPREC8R2.W2K8R2_SEH_002(rule_folder1_2);                       //cs cw
            new DEPREC8R2.W2K8R2_SL_001(rule_folder1_2);                        //cs cw Safeti Layers
            new DEPREC8R2.W2K8R2_SL_002(rule_folder1_2);                        //cs cw
            new DEPREC8R2.W2K8R2_DEP_005(rule_folder1_2);                       //cs cw No DEP Available
		    new DEPREC8R2.W2K8R2_DEP_006(rule_folder1_2);                       //cs cw DEP Exception
		    new DEPREC8R2.W2K8R2_DEP_009(rule_folder1_2);                       //cs cw xPAE not currently supported
            new DEPREC8R2.W2K8R2_PERM_001(rule_folder1_2);                      //cs cw Numeric String representation of PERM bites
            new DEPREC8R2.W2K8R2_OE_001(rule_folder1_2);                        //cs cw SP1 O.E. Component
            new DEPREC8R2.W2K8R2_OE_002(rule_folder1_2);                        //cs cw SP2 O.E. Component
            new DEPREC8R2.W2K8R2_OE_003(rule_folder1_2);                        //cs cw SP3 O.E. Component
            new DEPREC8R2.W2K8R2_CLUST_001(rule_folder1_2);                     //cs cw
            new DEPREC8R2.W2K8R2_REG_REFLECT_001(rule_folder1_2);               //cs cw
            new DEPREC8R2.W2K8R2_MSAGENT_001(rule_folder1_2);                   //cs cw Please see ENVIRO_007 from Win2003.xml
            new DEPREC8R2.W2K8R2_xPAE_001(rule_folder1_2);                      //cs cw Check for Physical Address Extensions

            // Thank the OSV for being nice.
            OSV8R2.OSV8R2 rule_folder1_3 = new OSV8R2.OSV8R2(this);
            new OSV8R2.W2K8R2_OSV_001(rule_folder1_3);                          //cs cw
            new OSV8R2.W2K8R2_OSV_002(rule_folder1_3);                          //cs cw

            // S0 Deprecated power management technology.
            S0I8R2.S0I8R2 rule_folder1_4 = new S0I8R2.S0I8R2(this);
            new S0I8R2.W2K8R2_S0I_001(rule_folder1_4);                          //cs cw
            new S0I8R2.W2K8R2_S0I_002(rule_folder1_4);                          //cs cw
            new S0I8R2.W2K8R2_S0I_003(rule_folder1_4);                          //cs cw

            // Check the drivers.
            DRV8R2.DRV8R2 rule_folder1_5 = new DRV8R2.DRV8R2(this);
            new DRV8R2.W2K8R2_DRV_001(rule_folder1_5);                          //Null Device Not supported.
            new DRV8R2.W2K8R2_DRV_002(rule_folder1_5);                          //Null Device Not supported.
            new DRV8R2.W2K8R2_DRV_003(rule_folder1_5);                          //OPM Not supported.
            new DRV8R2.W2K8R2_DRV_004(rule_folder1_5);                          //Null Device Not supported.
            new DRV8R2.W2K8R2_DRV_007(rule_folder1_5);                          //Unsigned Drivers not supported on x64.
            new DRV8R2.W2K8R2_DRV_008(rule_folder1_5);                          //Files with ACL that restricts execution
            new DRV8R2.W2K8R2_DRVSYS_001(rule_folder1_5);                       //Make sure the driver is a driver.
            new DRV8R2.W2K8R2_DRVx32_001(rule_folder1_5);                       //Warn about 32bit storage drivers.
            new DRV8R2.W2K8R2_DRVx32_002(rule_folder1_5);                       //Warn about 32bit input catcher drivers.
            new DRV8R2.W2K8R2_DRVx32_003(rule_folder1_5);                       //Warn about 32bit network drivers.
            new DRV8R2.W2K8R2_DRVx64_001(rule_folder1_5);                       //Warn about 64 bit storage drivers.
            new DRV8R2.W2K8R2_DRVx64_002(rule_folder1_5);                       //Warn about 64 bit input catcher drivers.
            new DRV8R2.W2K8R2_DRVx64_002a(rule_folder1_5);                      //Warn about 64 bit KSAUDIO input catcher drivers.

            // Address UAC issues.
            UAC8R2.UAC8R2 rule_folder1_6 = new UAC8R2.UAC8R2(this);
            new UAC8R2.W2K8R2_UAC_003a(rule_folder1_6);                         //cs cw cw RUNAS while running as SYSTEM
            new UAC8R2.W2K8R2_UAC_003b(rule_folder1_6);                         //cs cw cw Manifest Check                       
            new UAC8R2.W2K8R2_UAC_004(rule_folder1_6);                          //cs cw cw VISTA logo compliance tests          
            new UAC8R2.W2K8R2_UAC_005a(rule_folder1_6);                         //cs cw cw UAC Logging One                      
            new UAC8R2.W2K8R2_UAC_005b(rule_folder1_6);                         //cs cw cw UAC Logging Two                      
            new UAC8R2.W2K8R2_UAC_005c(rule_folder1_6);                         //cs cw cw UAO Logging Three 
            new UAC8R2.W2K8R2_UAC_009(rule_folder1_6);                          //cs cw cw Helper not fully supported           
            new UAC8R2.W2K8R2_UAC_010(rule_folder1_6);                          //cs cw cw AMPW
            new UAC8R2.W2K8R2_UAC_013(rule_folder1_6);                          //cs cw cw Contained within the Virtual Store
            new UAC8R2.W2K8R2_UAC_015(rule_folder1_6);                          //cs cw cw Detected DebugBreak in trust processes
            new UAC8R2.W2K8R2_UAC_015b(rule_folder1_6);                         //cs cw cw Detected DebugBreak Outside Trust Processes
            new UAC8R2.W2K8R2_UAC_016(rule_folder1_6);                          //cs cw cw RUNAS when running as Admin
            new UAC8R2.W2K8R2_UAC_017(rule_folder1_6);                          //cs cw cw AIS - will present a prompt
            new UAC8R2.W2K8R2_UAC_022(rule_folder1_6);                          //cs cw cw File Operation Tracking
            new UAC8R2.W2K8R2_UAC_024a(rule_folder1_6);                         //cs cw cw 
            new UAC8R2.W2K8R2_UAC_024b(rule_folder1_6);                         //cs cw cw 

            //New techniques for best practices in Vista
            BEST8R2.BEST8R2 rule_folder1_7 = new BEST8R2.BEST8R2(this);
            new BEST8R2.W2K8R2_BP_001(rule_folder1_7);                          //cs cw Use Windows Resource Protection (WRP)
            new BEST8R2.W2K8R2_BP_002(rule_folder1_7);                          //cs cw Add Defines to SDK Apps
            new BEST8R2.W2K8R2_BP_003(rule_folder1_7);                          //cs cw Complience to SP2 and DEP, asynchronous remoteprocedurecall and more.
            new BEST8R2.W2K8R2_BP_004(rule_folder1_7);                          //cs cw Buffer Duplicate Vuln
            new BEST8R2.W2K8R2_BP_005(rule_folder1_7);                          //cs cw No CRT Heap Termination Support

            // Garbage collected pre-win2000
            OBS8R2.OBS8R2 rule_folder1_8 = new OBS8R2.OBS8R2(this);
            new OBS8R2.W2K8R2_OBS_WIN2000_001(rule_folder1_8);                  //cs cw Win2K
            new OBS8R2.W2K8R2_OBS_WIN2000_002(rule_folder1_8);                  //cs cw Win2K
            new OBS8R2.W2K8R2_OBS_WIN2000_003(rule_folder1_8);                  //cs cw Win2K
            new OBS8R2.W2K8R2_OBS_WIN2000_004(rule_folder1_8);                  //cs cw Win2K
            // Garbage collected pre-WinXP   
            new OBS8R2.W2K8R2_OBS_WIN2003_001(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2003_002(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2003_003(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2003_004(rule_folder1_8);                  //cs cw
            // Garbage collected pre-Vista   
            new OBS8R2.W2K8R2_OBS_WIN2008_001(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2008_002(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2008_003(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_WIN2008_004(rule_folder1_8);                  //cs cw
            // Garbage collected missing libraries   
            new OBS8R2.W2K8R2_OBS_MISSING_001(rule_folder1_8);                  //cs cw
            new OBS8R2.W2K8R2_OBS_MISSING64_001(rule_folder1_8);                  //cs cw

            //Environmental Rules
            ENVIRO8R2.ENVIRO8R2 rule_folder1_10 = new ENVIRO8R2.ENVIRO8R2(this);
            new ENVIRO8R2.W2K8R2_ATC_001(rule_folder1_10);                       //cs cw
            new ENVIRO8R2.W2K8R2_ODBC_001(rule_folder1_10);                      //cs cw
            new ENVIRO8R2.W2K8R2_VDEPNX_001(rule_folder1_10);                    //cs cw suspected DEP/NX issue
            new ENVIRO8R2.W2K8R2_IIS_001(rule_folder1_10);
            new ENVIRO8R2.W2K8R2_IIS_002(rule_folder1_10);
            new ENVIRO8R2.W2K8R2_IIS_003(rule_folder1_10);
            new ENVIRO8R2.W2K8R2_APPINIT_001(rule_folder1_10);                   //Warn AppInit_DLLs only enabled in Secure Boot
            new ENVIRO8R2.W2K8R2_APPINIT_002(rule_folder1_10);                   //Warn AppInit_DLLs is set but not enabled
            new ENVIRO8R2.W2K8R2_MSMQ_001(rule_folder1_10);                      //Warn MSMQ is not turned on.
            new ENVIRO8R2.W2K8R2_WSK_001(rule_folder1_10);                       //Warn WSK is required.

            //Server Rules
            SERVER8R2.SERVER8R2 rule_folder1_11 = new SERVER8R2.SERVER8R2(this);
            new SERVER8R2.W2K8R2_ADSI_001(rule_folder1_11);
            new SERVER8R2.W2K8R2_FIRE_001(rule_folder1_11);
       
            // Server Core
            SERVER_CORE8R2.SERVER_CORE8R2 rule_folder1_12 = new SERVER_CORE8R2.SERVER_CORE8R2(this);
            new SERVER_CORE8R2.W2K8R2_CORE_001(rule_folder1_12);
            new SERVER_CORE8R2.W2K8R2_DEPREC_CORE_001(rule_folder1_12);
            new SERVER_CORE8R2.W2K8R2_PLGNET_001(rule_folder1_12);

            //Shell Rules
            SHELL8R2.SHELL8R2 rule_folder1_13 = new SHELL8R2.SHELL8R2(this);
            new SHELL8R2.W2K8R2_SHELL32_001(rule_folder1_13);

            //TermSrv
            TERMSRV8R2.TERMSRV8R2 rule_folder1_14 = new TERMSRV8R2.TERMSRV8R2(this);
            new TERMSRV8.W2K8R2_TSAWARE_001(rule_folder1_14);
            
            // This group is created between the TermSrv and x16bit groups, and its single rule
            // joins it just as the others do.
            ANOM8R2.ANOM8R2 rule_folder1_14_1 = new ANOM8R2.ANOM8R2(this);
            new ANOM8R2.W2K8R2_MAN8R2_001(rule_folder1_14_1);

            //x16Bit Rules
            x16bit8R2.x16bit8R2 rule_folder1_16 = new x16bit8R2.x16bit8R2(this);
            new x16bit8R2.W2K8R2_x16bit_DOS_001(rule_folder1_16);                   //cw Dos Access Not Available.
            new x16bit8R2.W2K8R2_x16bit_DRV_001(rule_folder1_16);                   //cw Legacy Driver used by a 16Bit App
            new x16bit8R2.W2K8R2_x16bit_x16_001(rule_folder1_16);                   //cw 16 bit installer detected
            new x16bit8R2.W2K8R2_x16bit_x16_002(rule_folder1_16);                   //cw 16 bit executable detected
            new x16bit8R2.W2K8R2_x16bit_x16_003(rule_folder1_16);                   //cw 16 bit library detected
            new x16bit8R2.W2K8R2_x16bit_x64DEPNX_001(rule_folder1_16);              //cw x16 on x64 + DEP

            //Hardcode Path Rules
            HARDCODED8R2.HARDCODED8R2 rule_folder1_17 = new HARDCODED8R2.HARDCODED8R2(this);
            new HARDCODED8R2.W2K8R2_HCP_BAT_001(rule_folder1_17);
            new HARDCODED8R2.W2K8R2_HCP_CA_001(rule_folder1_17);                //cs cw
            new HARDCODED8R2.W2K8R2_HCP_CONFIG_001(rule_folder1_17);            //cs cw
            new HARDCODED8R2.W2K8R2_HCP_DIR_001(rule_folder1_17);               //cs cw
            new HARDCODED8R2.W2K8R2_HCP_DRLOC_001(rule_folder1_17);             //cs cw
            new HARDCODED8R2.W2K8R2_HCP_ENV_001(rule_folder1_17);               //cs cw
            new HARDCODED8R2.W2K8R2_HCP_FILE_001(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_INI_001(rule_folder1_17);               //cs cw
            new HARDCODED8R2.W2K8R2_HCP_INI_002(rule_folder1_17);               //cs cw
            new HARDCODED8R2.W2K8R2_HCP_ODBC_001(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_PROP_001(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_REG_001(rule_folder1_17);               //cs cw
            new HARDCODED8R2.W2K8R2_HCP_SCUT_001(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_SCUT_002(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_SCUT_003(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_SERV_001(rule_folder1_17);              //cs cw
            new HARDCODED8R2.W2K8R2_HCP_VERB_001(rule_folder1_17);              //cs cw
        }

        /// <summary>
        /// Provide the internal description visisble in the Rules Editor
        /// </summary>
        public override string InternalName(CultureInfo culture)
        {
            // The culture is ignored, so the same label is returned for every culture.
            return "Server 2008 R2";
        }

        /// <summary>
        /// Provide a micro icon for the group
        /// </summary>
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            // This group icon is a common compatibility image, while the two module icons below
            // are specific to Server 2008 R2.
            return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
        }

        /// <summary>
        /// Provide a microicon for the module visisble in the Rules Editor
        /// </summary>
        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_server2008r2);
        }

        /// <summary>
        /// Large iclans during report preview
        /// </summary>
        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_server2008r2_64);
        }

        /// <summary>
        /// The culture is ignored here as well, so one English text is returned.
        /// </summary>
        public override string InternalDescription(CultureInfo culture)
        {
            return "Desktop Compatibility Manager reduces the amount of testing needed for applications and provides detailed information that can be used as the basis for the overall testing plan when migrating to Windows Server 2008 R2.";
        }

        /// <summary>
        /// Called before applications are processed by the rule module
        /// </summary>
        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
        }

        /// <summary>
        /// Used to show if the filtering support is implemented as the moment: not used at the moment but future proofing the interface
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            // Only the two filters below are supported, and only for the listed resolutions. Any
            // other resolution returns false whatever the filter.
            bool res = false;
            switch (rule_type)
            {
                case RuleModuleManager.Resolution.NonICE:
                case RuleModuleManager.Resolution.ICE:
                case RuleModuleManager.Resolution.ICEPP:
                case RuleModuleManager.Resolution.ICECustom:
                case RuleModuleManager.Resolution.FullReport:
                case RuleModuleManager.Resolution.KeywordSelectedFullReport:
                case RuleModuleManager.Resolution.Summary:
                    // Guid equality compares values, so the differing letter case of the two
                    // literals does not matter.
                    res = (filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A")) || (filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"));
                    break;
                default:
                    res = false;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Prevents this RuleModule loading when there is no Win2008R2 environment defined
        /// </summary>
        public override IEnumerable<string> RequiredEnvironments
        {
            get
            {
                // A single required environment. The iterator body runs only when the sequence is
                // enumerated.
                yield return "Server2008R2OS";
            }
        }

        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            string str;
            switch (resolution)
            {
                case RuleModuleManager.Resolution.Summary:
                    try
                    {
                        // The name is built from the current thread's UI culture, not the culture
                        // argument. For example, fr-FR looks for win2008R2_summary_fr-FR.xslt.
                        str = Resource.GetStringResource(String.Format("BriveTor.ASM.Win2008R2.win2008R2_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
                    }
                    catch (Exception)
                    {
                        // Any failure to load the localised file falls back to en-US. If that
                        // lookup also fails, its exception propagates to the caller.
                        str = Resource.GetStringResource("BriveTor.ASM.Win2008R2.win2008R2_summary_en-US.xslt"); //falls back to english version
                    }
                    break;
                default:
                    // All other resolutions use the shared report stylesheet rather than a
                    // module-specific one.
                    str = Report.GetXSLT(resolution);
                    break;
            }

            return str;
        }
    }
}
