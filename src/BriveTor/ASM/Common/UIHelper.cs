using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Static helpers for WinForms controls; the class keeps no state.
    /// </summary>
    public class UIHelper
    {

        /// <summary>
        /// Clear binding for the control if they are not null
        /// </summary>
        /// <param name="controls"></param>
        public static void ClearBinding(params Control[] controls)
        {
            // Null entries are skipped, but ClearBinding(null) passes a null array and the foreach
            // throws NullReferenceException.
            foreach (Control control in controls)
            {
                if (control != null)
                {
                    // Removes every Binding on the control, so it stops reading and writing its
                    // data source; a property can then be bound again without the
                    // ArgumentException that a second binding on the same property raises.
                    control.DataBindings.Clear();
                }
            }
        }

        /// <summary>
        /// Runs action on the thread that owns the control's handle and returns once it has
        /// finished; exceptions thrown by action reach the caller. control must not be null.
        /// </summary>
        public static void SafeInvoke(Control control, Action action)
        {
            // InvokeRequired is false when no window handle exists yet for the control or its
            // parents, so before the handle is created the action runs on the calling thread.
            if (control.InvokeRequired)
            {
                // Invoke blocks this thread until the UI thread has run the action, so if the UI
                // thread is waiting on this thread, both stop here. Control.Invoke takes a
                // Delegate, and MethodInvoker has the same signature as Action.
                control.Invoke(new MethodInvoker(action));
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The values are fixed numbers, not positions; their order and gaps carry no meaning.
        /// Several names share one value: casting such a number back, or calling ToString on it,
        /// gives only one of its names, and a switch cannot list two names of the same value. A
        /// name may refer to a member declared further down. default(HelpMapping) is 0, which reads
        /// as None, also named No_Help. Enum.Parse is case-sensitive unless told to ignore case, so
        /// the mixed-case names must be matched exactly.
        /// </summary>
        public enum HelpMapping
        {
            /// <summary>
            /// No Help is available for this page
            /// </summary>
            None = 0,
            /// <summary>
            /// Help form for action administration
            /// </summary>
            ActionAdministrationForm = 16014,
            /// <summary>
            /// Help form for SCCM group selection
            /// </summary>
            AdSccmGroupsForm = 16015,
            /// <summary>
            /// Help form for SCCM import
            /// </summary>
            AdSccmImportForm = 16016,
            /// <summary>
            /// Help form for SCCM export
            /// </summary>
            AdSccmReportForm = 16017,
            /// <summary>
            /// Help form for configuring algorithm groups
            /// </summary>
            AlgorithmGroups = 16018,
            /// <summary>
            /// Help form for analysis form
            /// </summary>
            AnalysisForm = 16019,
            /// <summary>
            /// Help form for complexity
            /// </summary>
            AppComplexity = 16020,
            /// <summary>
            /// Help form for Application
            /// </summary>
            ApplicationForm = 16021,
            /// <summary>
            /// Help form for Application Grouping
            /// </summary>
            ApplicationGrouping = 16075,
            /// <summary>
            /// Help form for client connections
            /// </summary>
            ClientConnectionPage = 16250,
            /// <summary>
            /// Help form for client IP list
            /// </summary>
            ClientSiteListForm = 16023,
            /// <summary>
            /// Help for configure modules wizard
            /// </summary>
            ConfigureModulesWizard = 16024,
            /// <summary>
            /// Help form showing the dashboard
            /// </summary>
            Dashboard = 16011,
            /// <summary>
            /// Help form for existing DB import / connect
            /// </summary>
            DbExistingPage = 16251,
            /// <summary>
            /// Help form for finding existing DB Port
            /// </summary>
            DbFindPage = 16253,
            /// <summary>
            /// Help form for new DB import / connect
            /// </summary>
            DbNewPage = 16252,
            /// <summary>
            /// Help for enduser execution profiles
            /// </summary>
            Edit_Execution_Profile = 16028,
            /// <summary>
            /// Help form for editing a VM configuration
            /// </summary>
            EditConfigurationPage = 16254,
            /// <summary>
            /// Help form for existing VM configurations
            /// </summary>
            ExistingConfigurationPage = 16256,
            /// <summary>
            /// Help form for external data management
            /// </summary>
            ExternDataManagementForm = 16031,
            /// <summary>
            /// Help form for applications families
            /// </summary>
            FamiliesForm = 16032,
            /// <summary>
            /// Help form for configuring application finger printing
            /// </summary>
            FingerprintForm = 16033,
            /// <summary>
            /// Help form for the forward path logic editor
            /// </summary>
            ForwardPathLogicEditor = 16034,
            /// <summary>
            /// Help form for the forward path post processing
            /// </summary>
            ForwardPathPostProcessing = 16035,
            /// <summary>
            /// General help form for getting assistance
            /// </summary>
            GettingMoreHelp = 16036,
            /// <summary>
            /// Help form showing the glossery of terms
            /// </summary>
            GlossaryofTerms = 16037,
            /// <summary>
            /// Help form for application group management
            /// </summary>
            GroupForm = 16038,
            /// <summary>
            /// Help for VM impersonation
            /// </summary>
            ImpersonationPage = 16255,
            /// <summary>
            /// Help form for the legacy Desktop and Application Streaming and App-V import
            /// </summary>
            ImportForm = 16013,
            /// <summary>
            /// Help form on legacy desktop and appstreaming imports
            /// </summary>
            ImportingApplications = 16044,
            /// <summary>
            /// Help form for import OS Image / Fingerprint form
            /// </summary>
            ImportOSForm = 16045,
            /// <summary>
            /// The OS image list (ImportOSForm) under the name it reads
            /// </summary>
            OSImageList = ImportOSForm,
            /// <summary>
            /// Help for import OS Image
            /// </summary>
            ImportOSImage = 16046,
            /// <summary>
            /// Help for import Web Applications
            /// </summary>
            ImportWebApplications = 16047,
            /// <summary>
            /// Help form for on-site installation and capture
            /// </summary>
            Install_Capture_Setup = 16048,
            /// <summary>
            /// Help form for setting up AD/SCCM Integration
            /// </summary>
            IntegratingAD_SCCM = 16049,
            /// <summary>
            /// Help form for journaling
            /// </summary>
            JournalView = 16050,
            /// <summary>
            /// Help form for application discover
            /// </summary>
            LakesideApplicationDiscoveryControl = 16051,
            /// <summary>
            /// Application discovery (LakesideApplicationDiscoveryControl) under the name its action link reads
            /// </summary>
            DiscoveryInstallActionLink = LakesideApplicationDiscoveryControl,
            /// <summary>
            /// The discovery settings (Settings_Discovery) under the name its help link reads
            /// </summary>
            DiscoveryInstallHelpLink = Settings_Discovery,
            /// <summary>
            /// Help form for License Advanced tab
            /// </summary>
            LicenseAdvancedPage = 16257,
            /// <summary>
            /// Help form for License Export
            /// </summary>
            LicenseExportPage = 16258,
            /// <summary>
            /// Help form for License import
            /// </summary>
            LicenseImportPage = 16249,
            /// <summary>
            /// Help for Reallocation License Import
            /// </summary>
            LicenseImportReallocatePage = 16248,
            /// <summary>
            /// Help form for License Inspection
            /// </summary>
            LicenseInspect = 16222,
            /// <summary>
            /// Help for license management page
            /// </summary>
            LicenseManagementPage = 16247,
            /// <summary>
            /// Help form for license keys and dates
            /// </summary>
            LicensePage = 16246,
            /// <summary>
            /// Help form for license transfer details
            /// </summary>
            LicenseTransferDetailsPage = 16245,
            /// <summary>
            /// Help form for license transfer export
            /// </summary>
            LicenseTransferImportDetailsPage = 16244,
            /// <summary>
            /// Help form for license transfer keys and dates
            /// </summary>
            LicenseTransferPage = 16243,
            /// <summary>
            /// Help form for software licenses
            /// </summary>
            LicensingForm = 16052,
            /// <summary>
            /// Help form for server module management
            /// </summary>
            ModulesManagementForm = 16053,
            /// <summary>
            /// Help form for query and server module manager
            /// </summary>
            OpenQueryModuleManagementForm = 16072,
            /// <summary>
            /// Help form for OS Images
            /// </summary>
            OSImages = 16073,
            /// <summary>
            /// Help for package import
            /// </summary>
            PackageImportForm = 16076,
            /// <summary>
            /// Help form for sccm connected import
            /// </summary>
            SCCMConnectedImport = 16285,
            /// <summary>
            /// Help form for sccm disconnected import.
            /// </summary>
            SCCMDisconnectedImport = 16286,
            /// <summary>
            /// The pages of the connected AD/ConfigMgr import wizard: its help
            /// </summary>
            AdsPage = SCCMConnectedImport,
            /// <summary>
            /// Like AdsPage, each of these is 16285. Names such as
            /// integrationimportwizard_exportprogress keep their exact case, and a case-sensitive
            /// Enum.Parse must match it.
            /// </summary>
            ImportTypesPage = SCCMConnectedImport,
            integrationimportwizard_exportprogress = SCCMConnectedImport,
            integrationimportwizard_exportsummary = SCCMConnectedImport,
            SourceSelection = SCCMConnectedImport,
            /// <summary>
            /// 16049, the AD/SCCM integration setup page, not the import wizard's 16285.
            /// </summary>
            ADIntegrationWizard = IntegratingAD_SCCM,
            // the AD/ConfigMgr export tool gathers the data of a disconnected import
            ADConfigMgrSCCMExportTool = SCCMDisconnectedImport,
            /// <summary>
            /// Help for package linking
            /// </summary>
            PackageLinkForm = 16077,
            /// <summary>
            /// Help form progressing bar for clusters
            /// </summary>
            Progress = 16278,
            /// <summary>
            /// Help form for queue processor
            /// </summary>
            QueueProcessor = 16070,
            /// <summary>
            /// Help form for report exports
            /// </summary>
            ReportExports = 16071,
            /// <summary>
            /// Help form for reports
            /// </summary>
            ReportViewer = 16010,
            /// <summary>
            /// Help form for role management
            /// </summary>
            RoleManagementForm = 16054,
            /// <summary>
            /// Help form for searching and browsing applications
            /// </summary>
            SearchandBrowseForm = 16055,
            /// <summary>
            /// Help form for configuring discovery scanning
            /// </summary>
            Settings_Discovery = 16056,
            /// <summary>
            /// Help form for configuring file locations
            /// </summary>
            Settings_Files = 16057,
            /// <summary>
            /// Help form for configuring import and analysis
            /// </summary>
            Settings_Import_and_Analyze = 16058,
            /// <summary>
            /// Help form for configuring install and capture
            /// </summary>
            Settings_Install_Capture = 16059,
            /// <summary>
            /// Help form fo configuring login settings
            /// </summary>
            Settings_Login = 16060,
            /// <summary>
            /// Help form for configuring OS images
            /// </summary>
            Settings_OS_Image_Configuration = 16061,
            /// <summary>
            /// Help form for configuring reporting
            /// </summary>
            Settings_Reporting = 16062,
            /// <summary>
            /// Help form for configuring self-provisioning
            /// </summary>
            Settings_Self_Provisioning = 16063,
            /// <summary>
            /// Help form for configuring virtual machines
            /// </summary>
            Settings_Virtual_Machines = 16064,
            /// <summary>
            /// Help form for configuring a virtual machine (the virtual machine settings' help)
            /// </summary>
            VirtualMachine = Settings_Virtual_Machines,
            /// <summary>
            /// Help form for configuring web import
            /// </summary>
            Settings_Web_Import = 16065,
            /// <summary>
            /// Help form for the import and analysis options (the settings page of Import and Analyze)
            /// </summary>
            HelpOptionsImport = Settings_Import_and_Analyze,
            /// <summary>
            /// Help form for the OS image configuration options
            /// </summary>
            FilteringOptionsImageConfig = Settings_OS_Image_Configuration,
            /// <summary>
            /// Help form for AD/SCCM flow.
            /// </summary>
            Settings_ActiveDirectory = 16287,
            /// <summary>
            /// A separate value, 16288; the summary above covers both 16287 and this one.
            /// </summary>
            Settings_SCCM = 16288,
            /// <summary>
            /// Help form for application suites
            /// </summary>
            SuitesForm = 16066,
            /// <summary>
            /// Help form for server checks
            /// </summary>
            SystemCheck = 16236,
            /// <summary>
            /// Help form for tasks / log screen
            /// </summary>
            TasksForm = 16067,
            /// <summary>
            /// Help form for troubleshooting
            /// </summary>
            Troubleshooting = 16068,
            /// <summary>
            /// Help for user manager
            /// </summary>
            UserManagementForm = 16069,
            /// <summary>
            /// Help for VM general config
            /// </summary>
            VMConfigGeneralConfig = 16259,
            /// <summary>
            /// Help for MS virtual PC and server finalising
            /// </summary>
            VMConfigMSVirtualServerFinalise = 16272,
            /// <summary>
            /// Help for MS virtual server host details
            /// </summary>
            VMConfigMSVirtualServerHost = 16269,
            /// <summary>
            /// Help for MS virtual PC and server VM
            /// </summary>
            VMConfigMSVirtualServerVM = 16270,
            /// <summary>
            /// Help for MS virtual PC and server VM console
            /// </summary>
            VMConfigMSVirtualServerVMConsole = 16271,
            /// <summary>
            /// Help for VM results files
            /// </summary>
            VMConfigResultsFiles = 16263,
            /// <summary>
            /// Help for VM environment check
            /// </summary>
            VMConfigSystemCheck = 16265,
            /// <summary>
            /// VMConfigTest,
            /// </summary>
            VMConfigTest = 16277,
            /// <summary>
            /// Help for VM connection
            /// </summary>
            VMConfigVMConnection = 16262,
            /// <summary>
            /// Help for VMware server finalising tab
            /// </summary>
            VMConfigVMwareServerFinalise = 16268,
            /// <summary>
            /// Help for VMWare server host details
            /// </summary>
            VMConfigVMwareServerHost = 16266,
            /// <summary>
            /// Help for VM ware server VM details
            /// </summary>
            VMConfigVMwareServerVM = 16267,
            /// <summary>
            /// Help for VM ware workstation snapshots
            /// </summary>
            VMConfigVMwareWorkstationFinalise = 16264,
            /// <summary>
            /// Help for VM ware workstation snapshots
            /// </summary>
            VMConfigVMwareWorkstationSnapshot = 16261,
            /// <summary>
            /// Help for VM Ware workstation virtual machine tab
            /// </summary>
            VMConfigVMwareWorkstationVM = 16260,
            /// <summary>
            /// Help for Xen server host configuration
            /// </summary>
            VMConfigXenServerHostDetails = 16273,
            /// <summary>
            /// Help for XenServer snapshot
            /// </summary>
            VMConfigXenServerSnapshot = 16275,
            /// <summary>
            /// Help for XenServer snapshot
            /// </summary>
            VMConfigXenServerVMState = 16276,
            /// <summary>
            /// Help for Xen server VM configuraiton
            /// </summary>
            VMConfigXenServerVM = 16274,
            /// <summary>
            /// Help for VM config welcome page
            /// </summary>
            VMConfigWelcome = 16210,
            /// <summary>
            /// Help form for web server configuration
            /// </summary>
            WebServerPage = 16234,
            /// <summary>
            /// Help form for web site connection
            /// </summary>
            WebsiteNewPage = 16235,
            /// <summary>
            /// Help form for welcome page
            /// </summary>
            WelcomePage = 16233,
            /// <summary>
            /// Help form for whats new aspects of the web console
            /// </summary>
            WhatsNew = 16219,
            /// <summary>
            /// Help for VM config VSphere host page
            /// </summary>
            VMConfigVSphereHost = 16303,
            /// <summary>
            /// Help for VM config VSphere snapshot page
            /// </summary>
            VMConfigVSphereSnapshot = 16306,
            /// <summary>
            /// Help for VM config VSphere VM page
            /// </summary>
            VMConfigVSphereVM = 16307,
            /// <summary>
            /// Help for VM config VSphere State page
            /// </summary>
            VMConfigVSphereStateSelection = 16308,
            /// <summary>
            /// Help for VM config HyperV host page
            /// </summary>
            VMConfigHyperVHost = 16313,
            /// <summary>
            /// Help for VM config HyperV snapshot page
            /// </summary>
            VMConfigHyperVSnapshot = 16314,
            /// <summary>
            /// Help for VM config HyperV VM page
            /// </summary>
            VMConfigHyperVVM = 16315,
            /// <summary>
            /// Help for VM config HyperV State page
            /// </summary>
            VMConfigHyperVStateSelection = 16316,
            /// <summary>
            /// Help for Application Attribute screenshot
            /// </summary>
            ApplicationAttributes = 16309,
            /// <summary>
            /// Help for Solutions
            /// </summary>
            Solutions = 16317,
            // the same help pages as named by the report viewer, the AD/SCCM report form and the batch export pages
            ACTIONREPORT = ReportViewer,
            /// <summary>
            /// ACTIONREPORT is 16010, AD_REPORT is 16017 and GETSTARTED is 16044; each shares its
            /// number with the member it names.
            /// </summary>
            AD_REPORT = AdSccmReportForm,
            GETSTARTED = ImportingApplications,
            /// <summary>
            /// All three batch export names are 16071, so a lookup of 16071 by number cannot tell
            /// them apart from ReportExports.
            /// </summary>
            dbAnalysisWizardBatchExportPage2 = ReportExports,
            dbAnalysisWizardBatchExportPage3 = ReportExports,
            IDD_BATCH_EXPORT_EXPORT_PROGRESS = ReportExports,
            // the VM system check that VMExecutionTask shows before a capture
            TASKS_STARTING_TEST_FORM = VMConfigSystemCheck,
            // the Xen solutions' configuration wizard pages (their sibling pages name the Solutions page)
            ApplicationSelection = Solutions,
            /// <summary>
            /// Both are 16317, like ApplicationSelection.
            /// </summary>
            EditSolutionName = Solutions,
            PostMigrationOptions = Solutions,
            // the configuration wizard's (ZenraDex) pages, as they name their help
            No_Help = None,
            /// <summary>
            /// SystemCheckPage is 16236, the server checks page.
            /// </summary>
            SystemCheckPage = SystemCheck,
            /// <summary>
            /// 16250, the client connection page, not WebsiteNewPage's 16235.
            /// </summary>
            WizardPage_Website = ClientConnectionPage,
            ConfigurationDbFind = DbFindPage,
            ConfigurationWizard_ImpersonationPage = ImpersonationPage,
            ConfigWizardLicense = LicensePage,
            AdvancedLicensing = LicenseAdvancedPage,
            /// <summary>
            /// 16222, the license inspection page.
            /// </summary>
            wh_ch_Indexpage = LicenseInspect,
            wh_ch_LicenseManagementPage = LicenseManagementPage,
            wh_ch_ExistingConfigurationPage = ExistingConfigurationPage,
            wh_ch_EditConfigurationPage = EditConfigurationPage,
            /// <summary>
            /// These license transfer names map to 16243, 16245, 16244 and 16258 in turn; the
            /// export wizard name takes the details page, 16245.
            /// </summary>
            LicenseTransferWizardPage = LicenseTransferPage,
            LicenceTransferExportWizard = LicenseTransferDetailsPage,
            DeactivateImportRequestLocation = LicenseTransferImportDetailsPage,
            /// <summary>
            /// A member added after this one without a number would get 16258 + 1 = 16259, which is
            /// already VMConfigGeneralConfig.
            /// </summary>
            ASM_CONFIG_WIZARD_LICENSE_SHARE_EXPORT = LicenseExportPage,
        }
    }
}
