/*
 * Builds the lists of environment checks that the configuration wizard runs, grouped by area:
 * machine, SQL Server, browser and IIS. GetDefaultChecks asks ConfigWizardHelper which areas apply
 * to the chosen option and config, then calls one builder per area. Each builder wraps a check
 * delegate and an optional fix delegate in SystemCheckOperation objects. Many conditions are
 * evaluated once, while the lists are built: existing installation, site or database existence,
 * IIS version and browser zone. The checks themselves query the machine only later, when Check is
 * invoked. The SQL role check temporarily rewrites fields of the shared ConfigurationData and
 * restores them before it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.BaseLayer;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.SystemCheck;
using Database = BriveTor.ASM.SystemCheck.Database;

namespace ZenraDex.Classes
{
    /// <summary>
    /// One check step: a Check delegate that returns a SystemCheckResult, an optional Fix delegate
    /// that returns true on success, and the texts shown for each.
    /// </summary>
    public class SystemCheckOperation
    {
        /// <summary>
        /// Service name passed both to the running-service check and to the start-service fix in
        /// GetMachineChecks, so the two target the same service.
        /// </summary>
        public const string BriveTorLicenseServer = "BriveTor LicenseServer";
        public string CheckDescription { get; set; }
        public string FixDescription { get; set; }
        public Func<SystemCheckResult> Check { get; set; }
        public Func<bool> Fix { get; set; }
        private bool isCrucial;
        public bool IsCrucial { get { return isCrucial; } }
        private bool rebootRequired;
        public bool RebootRequired { get { return rebootRequired; } }
        /// <summary>
        /// True exactly when a Fix delegate was supplied; every step built here with a null fix
        /// reports false.
        /// </summary>
        public bool IsFixAvailable { get { return Fix != null; } }
        /// <summary>
        /// crucial and isRootRequired default to false, so steps built without them are not crucial
        /// and report RebootRequired false; isRootRequired is stored as RebootRequired.
        /// </summary>
        public SystemCheckOperation(Func<SystemCheckResult> check, Func<bool> fix, string checkDescription, string fixDescription, bool crucial = false, bool isRootRequired = false)
        {
            CheckDescription = checkDescription;
            FixDescription = fixDescription;
            Check = check;
            Fix = fix;
            isCrucial = crucial;
            rebootRequired = isRootRequired;
        }

        /// <summary>
        /// Returns groups in a fixed order: machine, SQL Server, browser, then IIS, each only when
        /// its ConfigWizardHelper predicate holds; with no applicable area the list is empty, not
        /// null.
        /// </summary>
        public static List<SystemCheckOperationGroup> GetDefaultChecks(ConfigurationData config)
        {
            var checkGroups = new List<SystemCheckOperationGroup>();

            if (ConfigWizardHelper.IsMachineChecksNeeded(config.Options.Option, config))
            {
                checkGroups.Add(new SystemCheckOperationGroup(Properties.Resources.CurMachineChecks, GetMachineChecks(config)));
            }
            if (ConfigWizardHelper.IsDbChecksNeeded(config.Options.Option, config))
            {
                checkGroups.Add(new SystemCheckOperationGroup(Properties.Resources.SqlServerChecks, GetSqlServerChecks(config)));
            }
            if (ConfigWizardHelper.IsIEChecksNeeded(config.Options.Option, config))
            {
                checkGroups.Add(new SystemCheckOperationGroup(Properties.Resources.IeChecks, GetIEChecks(config)));
            }
            if (ConfigWizardHelper.IsIISChecksNeeded(config.Options.Option, config))
            {
                // Only the major version from the out parameter decides the IIS group, and
                // IsIISInstalled's return value is ignored. Major 7 or higher takes the IIS7
                // checks and exactly 6 takes the IIS6 checks. Any other value, for example 5, adds
                // no IIS group.
                int major, minor;
                IIS.IsIISInstalled(out major, out minor);
                if (major >= 7)
                {
                    // Version-specific steps come first and the common ones follow, so on major 8
                    // the group starts with the two feature steps.
                    checkGroups.Add(new SystemCheckOperationGroup(Properties.Resources.IISChecks, GetIIS7Checks(config).Concat(CommonIISChecks(config)).ToList()));
                }
                else if (major == 6)
                {
                    checkGroups.Add(new SystemCheckOperationGroup(Properties.Resources.IISChecks, GetIIS6Checks(config).Concat(CommonIISChecks(config)).ToList()));
                }
            }

            return checkGroups;
        }

        /// <summary>
        /// Local administrator membership is tested only when all of these hold: IIS is installed,
        /// a Windows username and password are set, the account is not built in, and it is not
        /// about to be created. A missing credential or an account still to be created skips the
        /// step.
        /// </summary>
        private static bool IsLocalGroupCheckNeeded(ConfigurationData config)
        {
            int major, minor;
            return (IIS.IsIISInstalled(out major, out minor)
                    && !string.IsNullOrEmpty(config.Database.WindowsUsername)
                    && !string.IsNullOrEmpty(config.Database.WindowsPassword)
                    && !Machine.IsBuiltInAccount(config.Database.WindowsUsername)
                    && !config.Database.CreatingLocalServiceAccount);
        }

        private static List<SystemCheckOperation> CommonIISChecks(ConfigurationData config)
        {
            var checkOperations = new List<SystemCheckOperation>();
            // The ASP.NET step has no fix and is flagged RebootRequired.
            checkOperations.Add(new SystemCheckOperation(
                () => { return IIS.CheckIfASPNETInstalled() ? SystemCheckResult.Ok : SystemCheckResult.Error; },
                null, 
                Properties.Resources.IsASPNETInstalled,
                null,
                false,
                true));
            // The only step in this file flagged crucial; Environment.MachineName is read when the
            // check runs, not when it is built.
            checkOperations.Add(new SystemCheckOperation(
                () => { return Machine.IsValidMachineName(Environment.MachineName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                null, 
                Properties.Resources.MachineNameCheck, 
                null, 
                true, 
                false));
            if (IsLocalGroupCheckNeeded(config))
            {
                // The lambda captures config, so it uses whatever username and password the config
                // holds at the moment Check is called.
                checkOperations.Add(new SystemCheckOperation(
                    () => { return Machine.IsInLocalAdministratorGroup(config.Database.WindowsUsername, config.Database.WindowsPassword) ? SystemCheckResult.Ok : SystemCheckResult.Error; },
                    null, 
                    Properties.Resources.LocalAdminCheck, 
                    null, 
                    false, 
                    false));
            }
            return checkOperations;
        }
        private static List<SystemCheckOperation> GetIIS6Checks(ConfigurationData configurationData)
        {
            var checkOperations = new List<SystemCheckOperation>();
            // The pool name is copied into a local when the list is built, so later edits to
            // WebApplicationPool do not reach these steps.
            string appPoolName = configurationData.Website.WebApplicationPool;
            // For a new installation the list stays empty.
            if (configurationData.IsExistentInstallation)
            {
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS6.CheckIdleTimeOut(appPoolName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS6.SetIdleTimeOut(appPoolName); }, 
                    Properties.Resources.IISCheckIdleTimeout, 
                    Properties.Resources.IISSetIdleTimeout, 
                    false, 
                    false));
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS6.CheckPing(appPoolName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS6.SetPing(appPoolName); }, 
                    Properties.Resources.IISPingCheck, 
                    Properties.Resources.IISPingSet, 
                    false, 
                    false));
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS6.CheckAppPoolRecycling(appPoolName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS6.SetAppPoolRecycling(appPoolName); }, 
                    Properties.Resources.IISCheckAppPoolRecycling, 
                    Properties.Resources.IISSetAppPoolRecycling, 
                    false, 
                    false));
            }
            return checkOperations;
        }
        private static string GetReportBaseUrl()
        {
            // InitServerConfig is called with the install path from the registry before
            // ReportsBaseUrl is read from the ServerConfiguration singleton; the two lines must
            // keep this order.
            IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.InstallPath));
            return Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
        }
        private static List<SystemCheckOperation> GetIIS7Checks(ConfigurationData configurationData)
        {
            var checkOperations = new List<SystemCheckOperation>();
            string webSiteName = String.Empty;
            // When only the reports site is updated, the site name comes from the virtual
            // directory of the reports base URL. Otherwise a non-empty WebsiteNameCache wins over
            // WebsiteName.
            if (configurationData.Options.Option == CONFIG_WIZARD_OPTION.UPDATE_REPORTSSITE)
            {
                webSiteName = IIS.GetVirtualDirFromBaseUrl(GetReportBaseUrl());
            }
            else
            {
                webSiteName = string.IsNullOrEmpty(configurationData.Website.WebsiteNameCache) ? configurationData.Website.WebsiteName : configurationData.Website.WebsiteNameCache;
            }
            // Each IIS feature fix counts as successful only when its enabling call returns 0;
            // both feature steps are flagged RebootRequired.
            checkOperations.Add(new SystemCheckOperation(
                () => { return IIS.AreCommonHttpFeaturesEnabled() ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                () => { return IIS.EnableCommonHTTPFeaturesIIS7() == 0; }, 
                Properties.Resources.IsCommonHttpInstalledCheck, 
                Properties.Resources.EnablingCommonHttp, 
                false, 
                true));
            checkOperations.Add(new SystemCheckOperation(
                () => { return IIS.IsIISManagementCompatibilityEnabled() ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                () => { return IIS.EnableIIS6ManagementCompatibility() == 0; }, 
                Properties.Resources.IIS6CompatibilityCheck, 
                Properties.Resources.IIS6CompatibilitySet, 
                false, 
                true));

            // Site-level steps are added only for an existing installation whose site is found on
            // this computer while the list is built; otherwise only the two feature steps remain.
            if (configurationData.IsExistentInstallation && IIS.DoesWebsiteExist(Machine.GetComputerName(), webSiteName))
            {
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS.CheckPipelineMode(webSiteName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS.SetPipelineMode(webSiteName); }, 
                    Properties.Resources.IISCheckPipelineMode, 
                    Properties.Resources.IISSetPipelineMode, 
                    false, 
                    false));
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS.CheckIdleTimeout(webSiteName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS.SetIdleTimeout(webSiteName); }, 
                    Properties.Resources.IISCheckIdleTimeout, 
                    Properties.Resources.IISSetIdleTimeout, 
                    false, 
                    false));
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS.CheckPing(webSiteName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS.SetPing(webSiteName); }, 
                    Properties.Resources.IISPingCheck, 
                    Properties.Resources.IISPingSet, 
                    false, 
                    false));
                checkOperations.Add(new SystemCheckOperation(
                    () => { return IIS.CheckAppPoolRecycling(webSiteName) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return IIS.SetAppPoolRecycling(webSiteName); }, 
                    Properties.Resources.IISCheckAppPoolRecycling, 
                    Properties.Resources.IISSetAppPoolRecycling, 
                    false, 
                    false));
            }

            return checkOperations;
        }

        private static List<SystemCheckOperation> GetMachineChecks(ConfigurationData configurationData)
        {
            var checkOperations = new List<SystemCheckOperation>();
            // Client installations get no machine steps, yet the group is still added, with an
            // empty list, whenever IsMachineChecksNeeded holds.
            if (!configurationData.IsClientInstallation)
            {
                checkOperations.Add(new SystemCheckOperation(
                    () => { return Machine.TestDiskSpace(configurationData.IsExistentInstallation) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    null, 
                    Properties.Resources.FreeDiskSpaceCheck, 
                    null, 
                    false, 
                    false));
                // When the license service is not installed and running, the offered fix tries to
                // start it under the same name.
                checkOperations.Add(new SystemCheckOperation(
                    () => { return Machine.IsServiceInstalledAndRunning(BriveTorLicenseServer) ? SystemCheckResult.Ok : SystemCheckResult.Error; }, 
                    () => { return Machine.StartService(BriveTorLicenseServer); }, 
                    Properties.Resources.BriveTorLicenseServerCheck, 
                    Properties.Resources.BriveTorLicenseServerFix, 
                    false, 
                    false));
            }
            return checkOperations;
        }

        /// <summary>
        /// Checks browser settings
        /// </summary>
        private static List<SystemCheckOperation> GetIEChecks(ConfigurationData config)
        {
            // For client installations a disabled browser feature is reported as NotApplicable
            // rather than Error.
            var failResult = config.IsClientInstallation ? SystemCheckResult.NotApplicable : SystemCheckResult.Error;
            string url = null;
            if (config.IsExistentInstallation)
            {
                url = GetReportBaseUrl();
            }
            else
            {
                url = string.Format("http://{0}:{1}/{2}", Machine.GetComputerName(), config.Website.WebsitePort, config.Website.WebsiteName);
            }
            InternetZone zone = IE.DetermineZone(url);
            // An undefined zone is treated as the Internet zone; the zone is fixed here and
            // captured by both lambdas.
            if (zone == InternetZone.Undefined)
            {
                zone = InternetZone.Internet;
            }

            // Both browser steps use the constructor defaults: not crucial, no reboot flag and no
            // fix.
            var javascriptCheck = new SystemCheckOperation(
                () =>
                    {
                        bool active = IE.IsFeatureEnabled(zone, IEFeature.JavaScriptPermissions);
                        if (!active)
                        {
                            return failResult;
                        }
                        return SystemCheckResult.Ok;
                    },
                null,
                Properties.Resources.IsJavaScriptEnabledCheck,
                null);
            var unencryptedFormsCheck = new SystemCheckOperation(
                () =>
                    {
                        bool active = IE.IsFeatureEnabled(zone, IEFeature.SubmitUnencrypted);
                        if (!active)
                        {
                            return failResult;
                        }
                        return SystemCheckResult.Ok;
                    },
                null, 
                Properties.Resources.AreUnencryptedFormsEnabledCheck, 
                null);
         
            return new List<SystemCheckOperation>() { 
                javascriptCheck, 
                unencryptedFormsCheck
            };
        }
        private static List<SystemCheckOperation> GetSqlServerChecks(ConfigurationData config)
        {
            var checkOperations = new List<SystemCheckOperation>();
            string cacheDbName = config.Database.ASMDatabase;
            bool isDbCreationCache = config.Database.IsDatabaseCreation;
            // The role check temporarily sets IsDatabaseCreation to true and swaps ASMDatabase on
            // the shared config. The finally block restores the values cached at build time, even
            // when a query throws.
            checkOperations.Add(new SystemCheckOperation(
                () =>
                    {
                        config.Database.IsDatabaseCreation = true;
        
                        bool hasRoles = false; 
                        try
                        {
                            // For an existing database the user needs db_owner on it and then
                            // bulkadmin at server level; without the database, sysadmin is
                            // required. For example, db_owner without bulkadmin yields Error.
                            if (Database.DbExists(config.Database))
                            {
                                hasRoles = Database.DoesCurrentUserHaveDbRoles(config.Database, new List<string> { "db_owner" });
                                if (hasRoles)
                                {
                                    // The database name is blanked before each server-role query
                                    // and put back right after it.
                                    config.Database.ASMDatabase = string.Empty;
                                    hasRoles = Database.DoesCurrentUserHaveSrvRoles(config.Database, new List<string> { "bulkadmin" });
                                    config.Database.ASMDatabase = cacheDbName;
                                }
                            }
                            else
                            {
                                config.Database.ASMDatabase = string.Empty;
                                hasRoles = Database.DoesCurrentUserHaveSrvRoles(config.Database, new List<string> { "sysadmin" });
                                config.Database.ASMDatabase = cacheDbName;
                            }
                        }
                        finally
                        {
                            config.Database.ASMDatabase = cacheDbName;
                            config.Database.IsDatabaseCreation = isDbCreationCache;
                        }
        
                        if (!hasRoles)
                        {
                            return SystemCheckResult.Error;
                        }
                        return SystemCheckResult.Ok;
                    },
                null, 
                Properties.Resources.SqlRolesCheck,
                null));
            
            // Database existence is tested while the list is built, so the collation step is
            // absent if the database is created later.
            if (Database.DbExists( config.Database ) )
            {
                checkOperations.Add(new SystemCheckOperation(
                    () => {
                        string curColl = Database.GetCollation( config.Database );
                        
                        // Only an exact, case-sensitive match with this collation name passes; any
                        // other database collation is an Error.
                        if (curColl != "Latin1_General_CI_AS")
                        {
                            return SystemCheckResult.Error;
                        }
                        return SystemCheckResult.Ok;
                    }, 
                    null,
                    Properties.Resources.SqlDatabaseCollationCheck,
                    null));
            }

            checkOperations.Add(new SystemCheckOperation(
                () =>
                    {
                        string curSrvCollation = Database.GetSqlServerCollation( config.Database );
                        // The server collation is more lenient: either of two names passes, and
                        // anything else is only a Warning, not an Error.
                        if(curSrvCollation != "Latin1_General_CI_AS"
                            && curSrvCollation != "SQL_Latin1_General_CP1_CI_AS")
                        {
                            return SystemCheckResult.Warning;
                        }
                        return SystemCheckResult.Ok;
                    }, 
                null, 
                Properties.Resources.SqlCollationCheck,
                null));
            checkOperations.Add(new SystemCheckOperation(
                () =>
                    {
                        var sqlInfo = Database.GetSQLServerInfo( config.Database );
                        // Pass or fail is decided entirely by SQLServerInfo.IsVersionSupported.
                        if( SQLServerInfo.IsVersionSupported( sqlInfo ) )
                        {
                            return SystemCheckResult.Ok;
                        }
                        return SystemCheckResult.Error;
                    }, null, Properties.Resources.SqlVersionCheck,null));

            return checkOperations;
        }
    }
    /// <summary>
    /// Pairs a group caption with its steps. The list passed in is kept as the same reference, so
    /// later changes to it show through Checks.
    /// </summary>
    public class SystemCheckOperationGroup
    {
        private List<SystemCheckOperation> checks;
        private string description;
        public string Description { get { return description; } }
        public List<SystemCheckOperation> Checks { get { return checks; } }
        public SystemCheckOperationGroup(string description, List<SystemCheckOperation>  checkOperations )
        {
            this.description = description;
            checks = checkOperations;
        }
    }
}
