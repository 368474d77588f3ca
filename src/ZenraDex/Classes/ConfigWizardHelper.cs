/*
 * Decides which groups of setup checks apply to a configuration wizard step. Four extension
 * methods on CONFIG_WIZARD_OPTION answer by looking the step up in a fixed static list, so their
 * answer depends only on which list holds the step. The fifth ignores the step and answers from
 * the configuration alone. A step can sit in several lists at once, so more than one method can
 * return true for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using ZenraDex.DataClasses;
using System.Windows.Forms;

namespace ZenraDex.Classes
{
    public static class ConfigWizardHelper
    {
        /// <summary>
        /// True only for steps in dbCreation; DbCreate, for example, is found there and in no other
        /// list, so of the four list lookups only this one returns true for it.
        /// </summary>
        public static bool IsDbCreation(this CONFIG_WIZARD_OPTION option, ConfigurationData config)
        {
            return dbCreation.Contains(option);
        }

        /// <summary>
        /// Membership in dbChecks, the longest list; CertificateValidation and DbSSLConnection
        /// appear only here, so for them this returns true while the other three lookups return
        /// false.
        /// </summary>
        public static bool IsDbChecksNeeded(this CONFIG_WIZARD_OPTION option, ConfigurationData config)
        {
            return dbChecks.Contains(option);
        }

        /// <summary>
        /// IEBrowserUse appears only in ieChecks, so it is the one step for which this returns true
        /// and the other three lookups return false.
        /// </summary>
        public static bool IsIEChecksNeeded(this CONFIG_WIZARD_OPTION option, ConfigurationData config)
        {
            return ieChecks.Contains(option);
        }

        /// <summary>
        /// Welcome is listed twice in iisChecks; Contains stops at the first match, so the repeat
        /// does not change the result.
        /// </summary>
        public static bool IsIISChecksNeeded(this CONFIG_WIZARD_OPTION option, ConfigurationData config)
        {
            return iisChecks.Contains(option);
        }

        /// <summary>
        /// Unlike the list lookups, the step is not consulted: every step needs machine checks
        /// exactly when the configuration is not a client installation.
        /// </summary>
        public static bool IsMachineChecksNeeded(this CONFIG_WIZARD_OPTION option, ConfigurationData config)
        {
            return (!config.IsClientInstallation);
        }
        
        /// <summary>
        /// Order within these lists carries no meaning, since each is only searched with Contains;
        /// adding or removing a step here changes the answer its method gives for that step.
        /// </summary>
        private static List<CONFIG_WIZARD_OPTION> dbChecks = new List<CONFIG_WIZARD_OPTION>() {CONFIG_WIZARD_OPTION.CheckSqlInstallation, CONFIG_WIZARD_OPTION.DbConnection, CONFIG_WIZARD_OPTION.CheckDatabaseVersion, CONFIG_WIZARD_OPTION.DbSelection, CONFIG_WIZARD_OPTION.ASMServerDeploy,
                                                                                    CONFIG_WIZARD_OPTION.BriveTorLogon, CONFIG_WIZARD_OPTION.Welcome, CONFIG_WIZARD_OPTION.Regsvr, CONFIG_WIZARD_OPTION.InitialConfig, CONFIG_WIZARD_OPTION.DatabaseMigration,
                                                                                    CONFIG_WIZARD_OPTION.CheckIIS, CONFIG_WIZARD_OPTION.EndStep, CONFIG_WIZARD_OPTION.CheckWebsite, CONFIG_WIZARD_OPTION.DbDeployment, CONFIG_WIZARD_OPTION.DbUserCreation,
                                                                                    CONFIG_WIZARD_OPTION.DbPermissionsCheck, CONFIG_WIZARD_OPTION.DbReporterPermissions, CONFIG_WIZARD_OPTION.FinalStep, CONFIG_WIZARD_OPTION.DbEmailConfiguration, CONFIG_WIZARD_OPTION.DisableBriveTorLogon,
                                                                                    CONFIG_WIZARD_OPTION.CertificateValidation, CONFIG_WIZARD_OPTION.DbSSLConnection};

        private static List<CONFIG_WIZARD_OPTION> ieChecks = new List<CONFIG_WIZARD_OPTION>() {CONFIG_WIZARD_OPTION.CheckIIS, CONFIG_WIZARD_OPTION.IEBrowserUse, CONFIG_WIZARD_OPTION.EndStep,
                                                                                    CONFIG_WIZARD_OPTION.CheckWebsite, CONFIG_WIZARD_OPTION.DbDeployment, CONFIG_WIZARD_OPTION.DbUserCreation, CONFIG_WIZARD_OPTION.Welcome,
                                                                                    CONFIG_WIZARD_OPTION.Regsvr, CONFIG_WIZARD_OPTION.InitialConfig, CONFIG_WIZARD_OPTION.DatabaseMigration, CONFIG_WIZARD_OPTION.FinalStep,
                                                                                    CONFIG_WIZARD_OPTION.WebApplicationSuffix};

        private static List<CONFIG_WIZARD_OPTION> iisChecks = new List<CONFIG_WIZARD_OPTION>() {CONFIG_WIZARD_OPTION.BriveTorLogon, CONFIG_WIZARD_OPTION.Welcome, CONFIG_WIZARD_OPTION.CheckIIS, CONFIG_WIZARD_OPTION.EndStep,
                                                                                    CONFIG_WIZARD_OPTION.CheckWebsite, CONFIG_WIZARD_OPTION.DbDeployment, CONFIG_WIZARD_OPTION.DbUserCreation, CONFIG_WIZARD_OPTION.Welcome, CONFIG_WIZARD_OPTION.Regsvr,
                                                                                    CONFIG_WIZARD_OPTION.InitialConfig, CONFIG_WIZARD_OPTION.DatabaseMigration, CONFIG_WIZARD_OPTION.CheckDatabaseVersion, CONFIG_WIZARD_OPTION.CheckSqlInstallation, CONFIG_WIZARD_OPTION.DbConnection,
                                                                                    CONFIG_WIZARD_OPTION.FinalStep, CONFIG_WIZARD_OPTION.WebApplicationSuffix};

        /// <summary>
        /// Unlike dbChecks, this list includes DbCreate and WebApplicationSuffix, and leaves out
        /// steps such as DbPermissionsCheck and FinalStep.
        /// </summary>
        private static List<CONFIG_WIZARD_OPTION> dbCreation = new List<CONFIG_WIZARD_OPTION>() { CONFIG_WIZARD_OPTION.DbCreate, CONFIG_WIZARD_OPTION.WebApplicationSuffix, CONFIG_WIZARD_OPTION.DbSelection, CONFIG_WIZARD_OPTION.CheckDatabaseVersion,
                                                                                    CONFIG_WIZARD_OPTION.CheckSqlInstallation, CONFIG_WIZARD_OPTION.DbConnection, CONFIG_WIZARD_OPTION.DbDeployment, CONFIG_WIZARD_OPTION.DbUserCreation,
                                                                                    CONFIG_WIZARD_OPTION.DatabaseMigration, CONFIG_WIZARD_OPTION.InitialConfig, CONFIG_WIZARD_OPTION.EndStep, CONFIG_WIZARD_OPTION.Welcome };
    }
}
