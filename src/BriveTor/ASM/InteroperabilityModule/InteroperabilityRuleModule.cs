namespace BriveTor.ASM.InteroperabilityModule {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using System.Drawing.Design;
    using System.Resources;
    using System.Threading;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.DataLayer.EntityLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.Objects;
    using Classes = BriveTor.ASM.InteroperabilityModule.CLASSES;
    using KeyPaths = BriveTor.ASM.InteroperabilityModule.KEYPATHS;
    using Files = BriveTor.ASM.InteroperabilityModule.FILES;
    using IniFiles = BriveTor.ASM.InteroperabilityModule.INIFILES;
    using Registry = BriveTor.ASM.InteroperabilityModule.REGISTRY;
    using Shortcuts = BriveTor.ASM.InteroperabilityModule.SHORTCUTS;
    using TypeLibs = BriveTor.ASM.InteroperabilityModule.TYPELIBS;
    using ODBCDrivers = BriveTor.ASM.InteroperabilityModule.ODBCDRIVERS;
    using ODBCDataSources = BriveTor.ASM.InteroperabilityModule.ODBCDATASOURCES;
    using MIMETypes = BriveTor.ASM.InteroperabilityModule.MIMETYPES;
    using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;


    /// <summary>
    /// The GUID property reads this attribute through typeof(...).GUID, so changing it changes the
    /// module's identity.
    /// </summary>
    [GuidAttribute("D775802F-F829-553B-CB11-8937609336B2")]
    public sealed class InteroperabilityRuleModule : RuleModuleLicensing<InteroperabilityRuleModule> {
        
        private static string _ResourceIcon;
        static InteroperabilityRuleModule() {
        }




        public InteroperabilityRuleModule(RuleModuleManager RuleModuleManager, byte[] key)
            : base(RuleModuleManager, "Quality Manager", "Quality Manager") {
            // Names the module's XML file for the base class.
            _xmlFileName = "asm_interoperabilitymodule.xml";
        }
    
    
        /// <summary>
        /// Static, so every instance shares one value.
        /// </summary>
        public static string ResourceIcon {
            get{return _ResourceIcon;}
            set{_ResourceIcon = value;}
          }
        
        
        public override System.Guid GUID {
            get{return typeof(InteroperabilityRuleModule).GUID;}
        }

        /// <summary>
        /// Indicates whether or not this rule module requires conflict checking for analysis
        /// </summary>
        public override bool RequiresConflictChecking { get { return true; } }

        
        /// <summary>
        /// Initializes the rule module. This method is automatically called by the ASM by 
        /// instantiating all the rules, categories, reports and their respective parameters.
        /// </summary>
        public override void Initialise() {
            //initialise the categories and rules.
            Classes.CLASSES cc_9 = new Classes.CLASSES(this);
            // The created objects are not kept here. Each rule is tied in only through the group
            // object passed to its constructor, so every category must be built before its rules.
            new Classes.CC_077(cc_9);
            new Classes.CC_077_NSNP(cc_9);

            KeyPaths.KEYPATHS cc_51 = new KeyPaths.KEYPATHS(this);
            // Each variant of CC_051 is a separate rule in the KEYPATHS group. Removing a line
            // drops that rule from the module.
            new KeyPaths.CC_051(cc_51);
            new KeyPaths.CC_051_NSPNSP(cc_51);
            new KeyPaths.CC_051_SNPSNP(cc_51);
            new KeyPaths.CC_051_SPSP(cc_51);
            new KeyPaths.CC_051_NSPNSNP(cc_51);
            new KeyPaths.CC_051_SNPNSNP(cc_51);
            new KeyPaths.CC_051_NSNPSNP(cc_51);
            new KeyPaths.CC_051_NSNPNSP(cc_51);
            new KeyPaths.CC_051_SPNSNP(cc_51);
            new KeyPaths.CC_051_NSNPSP(cc_51);
            new KeyPaths.CC_051_SNPSP(cc_51);
            new KeyPaths.CC_051_SPSNP(cc_51);
            new KeyPaths.CC_051_NSPSNP(cc_51);
            new KeyPaths.CC_051_NSPSP(cc_51);
            new KeyPaths.CC_051_SPNSP(cc_51);
            new KeyPaths.CC_051_SNPNSP(cc_51);

            Files.FILES cc_54 = new Files.FILES(this);
            new Files.CC_054(cc_54);
            new Files.CC_054_NSNP(cc_54);

            IniFiles.INIFILES cc_C = new IniFiles.INIFILES(this);
            new IniFiles.CC_068(cc_C);
            new IniFiles.CC_068_NSNP(cc_C);

            MIMETypes.MIMETYPES cc_77 = new MIMETypes.MIMETYPES(this);
            new MIMETypes.CC_091(cc_77);
            new MIMETypes.CC_091_NSNP(cc_77);

            ODBCDataSources.ODBCDATASOURCES cc_B = new ODBCDataSources.ODBCDATASOURCES(this);
            new ODBCDataSources.CC_099(cc_B);
            new ODBCDataSources.CC_099_NSNP(cc_B);

            ODBCDrivers.ODBCDRIVERS cc_D = new ODBCDrivers.ODBCDRIVERS(this);
            new ODBCDrivers.CC_103(cc_D);
            new ODBCDrivers.CC_103_NSNP(cc_D);

            Registry.REGISTRY cc_3 = new Registry.REGISTRY(this);
            new Registry.CC_060(cc_3);
            new Registry.CC_060_NSNP(cc_3);

            Shortcuts.SHORTCUTS cc_4 = new Shortcuts.SHORTCUTS(this);
            new Shortcuts.CC_064(cc_4);
            new Shortcuts.CC_064_NSNP(cc_4);

            TypeLibs.TYPELIBS cc_8 = new TypeLibs.TYPELIBS(this);
            new TypeLibs.CC_073(cc_8);
            new TypeLibs.CC_073_NSNP(cc_8);

       
        }


        /// <summary>
        /// Returns the name of the rule module. This method is automatically called by the ARE.
        /// </summary>
        /// <param name="culture">The culture for which the name is required</param>
        public override string InternalName(CultureInfo culture) {
            // The same name is returned for every culture.
            return "Interoperability";
        }

        /// <summary>
        /// Returns the icon of the rule, This method is automatically called by the ARE.
        /// </summary>
        /// <param name="culture">The culture for which the icon is required</param>
        public override byte[] GroupMicroIcon(CultureInfo culture) {
            // Same bytes for every culture.
            return Resource.GetBytesFromBitmap(Images.ico_mod_compat_16x16);
        }
        
        /// <summary>
        /// Returns the icon of the rule module. This method is automatically called by the ARE.
        /// </summary>
        /// <param name="culture">The culture for which the icon is required</param>
        public override byte[] MicroIcon(CultureInfo culture) {
            return Resource.GetBytesFromBitmap(Images.module_interop); 
        }

        /// <summary>
        /// Returns the icon of the rule module. This method is automatically called by the ARE.
        /// </summary>
        /// <param name="culture">The culture for which the icon is required</param>
        public override byte[] LargeIcon(CultureInfo culture) {
            return Resource.GetBytesFromBitmap(Images.module_interop_64); 
        }

        /// <summary>
        /// Returns the description of the rule module. This method is automatically called by the ARE.
        /// </summary>
        /// <param name="culture">The culture for which the description is required</param>
        public override string InternalDescription(CultureInfo culture) {
            // The same text is returned for every culture.
            return "Quality Manager analyses applications for resources that may conflict " +
                   "with other applications causing interoperability issues.";
        }

        
        /// <summary>
        /// This method can be used to perform activity prior to the execution of the rule module.
        /// </summary>
        /// <param name="tran">A transaction</param>
        /// <param name="caller">The caller</param>
        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller) {
        }


        /// <summary>
        /// This method checks if the specified filter and rule type is supported by this rule module.
        /// </summary>
        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type) {
            bool bShow = false;

            // Only these resolutions can show the module, and even then only for the two filter
            // ids below. Every other resolution returns false.
            switch (rule_type) {
                case RuleModuleManager.Resolution.FILES_REREGISTER:
                case RuleModuleManager.Resolution.FILES_REDIRECT:
                case RuleModuleManager.Resolution.FILES_REPACKAGE:
                case RuleModuleManager.Resolution.FILES_MERGE:
                case RuleModuleManager.Resolution.REGISTRY_REGISTRY:
                case RuleModuleManager.Resolution.COM_CAPTURE_INTEROP:
                case RuleModuleManager.Resolution.RULE_SUMMARY:
                        bShow =  filter_identifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") ||
                                 filter_identifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a");
                    break;
                default:
                    bShow           = false;
                    break;
            }
            return bShow;

        }

        
        /// <summary>
        /// Here get a list of the required activation objects that the rule module inspector
        /// for the BriveTor will use to determine if the rule module will be activated.
        /// </summary>
        public override IEnumerable<String> RequiredEnvironments {
            get {
                // A new empty list on each read, so no activation objects are required.
                List<String> activation = new List<String>();
                return activation;
            }
        }


        /// <summary>
        /// This method can be used to return a custom XSLT string to replace the built in XSLT
        /// </summary>
        /// <param name="resolution">The view for which the XSLT is being requested</param>
        /// <param name="culture">The culture for which the name is required</param>
        /// <returns>XSLT string or null for default</returns>
        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture) {
            string strXslt;

            switch (resolution) {
                case RuleModuleManager.Resolution.RULE_SUMMARY:
                    try {
                        // The resource name comes from the current thread's UI culture, not the
                        // culture argument. Example: "fr-FR" looks up
                        // interoperabilityrulemodule_summary_fr-FR.xslt.
                        strXslt = BriveTor.ASM.Common.Resource.GetStringResource(String.Format("BriveTor.ASM.InteroperabilityModule.interoperabilityrulemodule_summary_{0}.xslt", Thread.CurrentThread.CurrentUICulture.Name)); 
                    } catch (Exception) {
                        // Any failure on the culture-specific lookup falls back to en-US. A
                        // failure here is not caught.
                        strXslt = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.interoperabilityrulemodule_summary_en-US.xslt");
                    }
                    break;

                default:
                    // Every other resolution uses the shared report XSLT.
                    strXslt = Report.GetXSLT(resolution);
                    break;
            }

            return strXslt;
        }


    }
}
