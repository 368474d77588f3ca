namespace ZenraDex.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenraDex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static byte[] BriveTor_Trial_License {
            get {
                object obj = ResourceManager.GetObject("BriveTor_Trial_License", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string BriveTorLicenseServerCheck {
            get {
                return ResourceManager.GetString("BriveTorLicenseServerCheck", resourceCulture);
            }
        }
        
        internal static string BriveTorLicenseServerFix {
            get {
                return ResourceManager.GetString("BriveTorLicenseServerFix", resourceCulture);
            }
        }

        internal static string AreUnencryptedFormsEnabledCheck {
            get {
                return ResourceManager.GetString("AreUnencryptedFormsEnabledCheck", resourceCulture);
            }
        }
        
        internal static string ObrotroLicenseServerCheck {
            get {
                return ResourceManager.GetString("ObrotroLicenseServerCheck", resourceCulture);
            }
        }
        
        internal static string ObrotroLicenseServerFix {
            get {
                return ResourceManager.GetString("ObrotroLicenseServerFix", resourceCulture);
            }
        }
        
        internal static string CurMachineChecks {
            get {
                return ResourceManager.GetString("CurMachineChecks", resourceCulture);
            }
        }
        
        internal static string EnablingCommonHttp {
            get {
                return ResourceManager.GetString("EnablingCommonHttp", resourceCulture);
            }
        }
        
        internal static string FreeDiskSpaceCheck {
            get {
                return ResourceManager.GetString("FreeDiskSpaceCheck", resourceCulture);
            }
        }
        
        internal static string IeChecks {
            get {
                return ResourceManager.GetString("IeChecks", resourceCulture);
            }
        }

        internal static string IEJavaScriptFix {
            get {
                return ResourceManager.GetString("IEJavaScriptFix", resourceCulture);
            }
        }
        
        internal static string IEUnencryptedFormsFix {
            get {
                return ResourceManager.GetString("IEUnencryptedFormsFix", resourceCulture);
            }
        }
        
        internal static string IIS6CompatibilityCheck {
            get {
                return ResourceManager.GetString("IIS6CompatibilityCheck", resourceCulture);
            }
        }
        
        internal static string IIS6CompatibilitySet {
            get {
                return ResourceManager.GetString("IIS6CompatibilitySet", resourceCulture);
            }
        }
        
        internal static string IISCheckAppPoolRecycling {
            get {
                return ResourceManager.GetString("IISCheckAppPoolRecycling", resourceCulture);
            }
        }
        
        internal static string IISCheckIdleTimeout {
            get {
                return ResourceManager.GetString("IISCheckIdleTimeout", resourceCulture);
            }
        }
        
        internal static string IISCheckPipelineMode {
            get {
                return ResourceManager.GetString("IISCheckPipelineMode", resourceCulture);
            }
        }
        
        internal static string IISChecks {
            get {
                return ResourceManager.GetString("IISChecks", resourceCulture);
            }
        }
        
        internal static string IISPingCheck {
            get {
                return ResourceManager.GetString("IISPingCheck", resourceCulture);
            }
        }
        
        internal static string IISPingSet {
            get {
                return ResourceManager.GetString("IISPingSet", resourceCulture);
            }
        }
        
        internal static string IISRegularTimeIntervalCheck {
            get {
                return ResourceManager.GetString("IISRegularTimeIntervalCheck", resourceCulture);
            }
        }
        
        internal static string IISRegularTimeIntervalSet {
            get {
                return ResourceManager.GetString("IISRegularTimeIntervalSet", resourceCulture);
            }
        }
        
        internal static string IISSetAppPoolRecycling {
            get {
                return ResourceManager.GetString("IISSetAppPoolRecycling", resourceCulture);
            }
        }
        
        internal static string IISSetIdleTimeout {
            get {
                return ResourceManager.GetString("IISSetIdleTimeout", resourceCulture);
            }
        }
        
        internal static string IISSetPipelineMode {
            get {
                return ResourceManager.GetString("IISSetPipelineMode", resourceCulture);
            }
        }

        internal static string IsASPNETInstalled {
            get {
                return ResourceManager.GetString("IsASPNETInstalled", resourceCulture);
            }
        }
        
        internal static string IsCommonHttpInstalledCheck {
            get {
                return ResourceManager.GetString("IsCommonHttpInstalledCheck", resourceCulture);
            }
        }
        
        internal static string IsIISInstalledCheck {
            get {
                return ResourceManager.GetString("IsIISInstalledCheck", resourceCulture);
            }
        }
        
        internal static string IsJavaScriptEnabledCheck {
            get {
                return ResourceManager.GetString("IsJavaScriptEnabledCheck", resourceCulture);
            }
        }
        
        internal static string LocalAdminCheck {
            get {
                return ResourceManager.GetString("LocalAdminCheck", resourceCulture);
            }
        }
        
        internal static string MachineNameCheck {
            get {
                return ResourceManager.GetString("MachineNameCheck", resourceCulture);
            }
        }

        internal static string SqlCollationCheck {
            get {
                return ResourceManager.GetString("SqlCollationCheck", resourceCulture);
            }
        }
        
        internal static string SqlCollationFix {
            get {
                return ResourceManager.GetString("SqlCollationFix", resourceCulture);
            }
        }
        
        internal static string SqlDatabaseCollationCheck {
            get {
                return ResourceManager.GetString("SqlDatabaseCollationCheck", resourceCulture);
            }
        }
        
        internal static string SqlDatabaseCollationFix {
            get {
                return ResourceManager.GetString("SqlDatabaseCollationFix", resourceCulture);
            }
        }
        
        internal static string SqlDatabaseFileExist {
            get {
                return ResourceManager.GetString("SqlDatabaseFileExist", resourceCulture);
            }
        }
        
        internal static string SqlDatabaseFileExistFix {
            get {
                return ResourceManager.GetString("SqlDatabaseFileExistFix", resourceCulture);
            }
        }
        
        internal static string SqlRolesCheck {
            get {
                return ResourceManager.GetString("SqlRolesCheck", resourceCulture);
            }
        }
        
        internal static string SqlRolesFix {
            get {
                return ResourceManager.GetString("SqlRolesFix", resourceCulture);
            }
        }
        
        internal static string SqlServerChecks {
            get {
                return ResourceManager.GetString("SqlServerChecks", resourceCulture);
            }
        }
        
        internal static string SqlVersionCheck {
            get {
                return ResourceManager.GetString("SqlVersionCheck", resourceCulture);
            }
        }
        
        internal static string strDbNewPageDatabaseExistInfo {
            get {
                return ResourceManager.GetString("strDbNewPageDatabaseExistInfo", resourceCulture);
            }
        }

        internal static string strDbNewPageInvalidDatabaseName {
            get {
                return ResourceManager.GetString("strDbNewPageInvalidDatabaseName", resourceCulture);
            }
        }

        internal static string strDbNewPageRemoteQuickDatabaseNotSupportInfo {
            get {
                return ResourceManager.GetString("strDbNewPageRemoteQuickDatabaseNotSupportInfo", resourceCulture);
            }
        }
        
        internal static string strDbNewPageRemoteQuickDatabaseTitle {
            get {
                return ResourceManager.GetString("strDbNewPageRemoteQuickDatabaseTitle", resourceCulture);
            }
        }
        
        internal static string strDbNewPageUpgradeDatabaseTitle {
            get {
                return ResourceManager.GetString("strDbNewPageUpgradeDatabaseTitle", resourceCulture);
            }
        }

        internal static string strLicenseExportPageAlreadyExport {
            get {
                return ResourceManager.GetString("strLicenseExportPageAlreadyExport", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageDatabaseNoLicense {
            get {
                return ResourceManager.GetString("strLicenseExportPageDatabaseNoLicense", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageExportLicSuccess {
            get {
                return ResourceManager.GetString("strLicenseExportPageExportLicSuccess", resourceCulture);
            }
        }

        internal static string strLicenseExportPageFindDatabaseStep1 {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep1", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageFindDatabaseStep1Info {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep1Info", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageFindDatabaseStep2 {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep2", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageFindDatabaseStep2Info {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep2Info", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageFindDatabaseStep3 {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep3", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageFindDatabaseStep3Info {
            get {
                return ResourceManager.GetString("strLicenseExportPageFindDatabaseStep3Info", resourceCulture);
            }
        }
        
        internal static string strLicenseExportPageNoLicenseSrvAddr {
            get {
                return ResourceManager.GetString("strLicenseExportPageNoLicenseSrvAddr", resourceCulture);
            }
        }

        internal static string strLicenseImportPageAlreadyImport {
            get {
                return ResourceManager.GetString("strLicenseImportPageAlreadyImport", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageDoNotSupport {
            get {
                return ResourceManager.GetString("strLicenseImportPageDoNotSupport", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportFailUnknow {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportFailUnknow", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep1 {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep1", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep1Info {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep1Info", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep2 {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep2", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep2Info {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep2Info", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep3 {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep3", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseStep3Info {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseStep3Info", resourceCulture);
            }
        }
        
        internal static string strLicenseImportPageImportLicenseSuccess {
            get {
                return ResourceManager.GetString("strLicenseImportPageImportLicenseSuccess", resourceCulture);
            }
        }
        
        internal static string strProgressConfigCancel {
            get {
                return ResourceManager.GetString("strProgressConfigCancel", resourceCulture);
            }
        }
        
        internal static string strProgressConfigComplete {
            get {
                return ResourceManager.GetString("strProgressConfigComplete", resourceCulture);
            }
        }
        
        internal static string strProgressConfigErr {
            get {
                return ResourceManager.GetString("strProgressConfigErr", resourceCulture);
            }
        }
        
        internal static string strProgressPageTitle {
            get {
                return ResourceManager.GetString("strProgressPageTitle", resourceCulture);
            }
        }
        
        internal static string strProgressStep {
            get {
                return ResourceManager.GetString("strProgressStep", resourceCulture);
            }
        }
        
        internal static string strWelcomePageConfig {
            get {
                return ResourceManager.GetString("strWelcomePageConfig", resourceCulture);
            }
        }
        
        internal static string strWelcomePageConfigNewInstall {
            get {
                return ResourceManager.GetString("strWelcomePageConfigNewInstall", resourceCulture);
            }
        }
        
        internal static string strWelcomePageConfigNewInstallLabel {
            get {
                return ResourceManager.GetString("strWelcomePageConfigNewInstallLabel", resourceCulture);
            }
        }
        
        internal static string strWelcomePageNeedHelp {
            get {
                return ResourceManager.GetString("strWelcomePageNeedHelp", resourceCulture);
            }
        }
        
        internal static string strWelcomePageReconfigInstallation {
            get {
                return ResourceManager.GetString("strWelcomePageReconfigInstallation", resourceCulture);
            }
        }
        
        internal static string strWelcomePageReconfigInstallLabel {
            get {
                return ResourceManager.GetString("strWelcomePageReconfigInstallLabel", resourceCulture);
            }
        }
        
        internal static string strWelcomePageSwitchToNew {
            get {
                return ResourceManager.GetString("strWelcomePageSwitchToNew", resourceCulture);
            }
        }
        
        internal static string strWelcomePageSwitchToUpgrade {
            get {
                return ResourceManager.GetString("strWelcomePageSwitchToUpgrade", resourceCulture);
            }
        }
        
        internal static string strWelcomePageWhatDo {
            get {
                return ResourceManager.GetString("strWelcomePageWhatDo", resourceCulture);
            }
        }
        
        internal static string SummaryDbUpgradeSuccessfully {
            get {
                return ResourceManager.GetString("SummaryDbUpgradeSuccessfully", resourceCulture);
            }
        }
    }
}
