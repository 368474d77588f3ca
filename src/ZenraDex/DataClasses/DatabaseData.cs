/*
 * Drives the database step of a configuration wizard. It validates SQL Server and database
 * settings held in a shared configuration object. It then creates, upgrades, restores, edits or
 * attaches an application database and the sites that use it, reporting each step to subscribers
 * as text through a progress event. ValidateData sets Message and returns false on a correctable
 * failure; Run picks one path from the mode flags and sets State. LoadDatabase and the QuickDb
 * install set IsPostLicense, so calling Run again on the same instance takes the post-license
 * branch that builds the reporting repository. NumberOfTasks predicts how many progress steps a
 * run reports, and helper methods list SQL Server instances and the databases holding a db_version
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.SystemCheck;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.DataLayer.Common;
using Database = BriveTor.ASM.SystemCheck.Database;
using SiteInstance = BriveTor.ASM.SystemCheck.SiteInstance;
using ZenraDex.Classes;
using ZenraDex.Pages;

namespace ZenraDex.DataClasses
{
    /// <summary>
    /// ValidateData and Run both read the mode flags, so the flags must be set before either is
    /// called. Run itself can change IsUpgrade, IsQuickDbAvailable and IsPostLicense, which changes
    /// what a later call does and what NumberOfTasks returns.
    /// </summary>
    public sealed class DatabaseDataDoer : IDataDoer
    {
        #region Private Fields

        /// <summary>
        /// Backing delegate for UpdateDatabaseEvent. It stays null until a handler subscribes,
        /// which is why RaiseUpdateDatabaseEvent checks it before invoking.
        /// </summary>
        private UpdateEventHandler _updateDatabaseEvent;

        /// <summary>
        /// Shared configuration whose Database section the constructor requires. It is read and
        /// written throughout, for example IsDatabaseCreation and IsUpgrade. License and Website
        /// are read for the SA date checks and for choosing the site bitness.
        /// </summary>
        private ConfigurationData _data;

        /// <summary>
        /// Gives the SA date of the active license for upgrade checks, and the SA date of a license
        /// file for new-database checks.
        /// </summary>
        private LicenseDataDoer _licenseDoer;

        /// <summary>
        /// Becomes true only after ValidateData passes the server connection test. Run re-validates
        /// while it is false and throws with the current Message if it stays false.
        /// </summary>
        private bool _isValidServer;

        /// <summary>
        /// True when ValidateData found that the requested name already exists and IsShellDatabase
        /// accepted it. A non-QuickDb fresh install then loads into that database instead of
        /// creating one.
        /// </summary>
        private bool _isShellDb;

        #endregion

        #region Events

        /// <summary>
        /// Specify the event handler that is associated with RaiseUpdateDatabaseEvent.
        /// </summary>
        public event UpdateEventHandler UpdateDatabaseEvent
        {
            add { _updateDatabaseEvent += value; }
            remove { _updateDatabaseEvent -= value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// LoadDatabase and the QuickDb install path set this to true once data is in place. While
        /// it is true, Run takes the post-license branch ahead of the restore, upgrade and
        /// add-existing branches.
        /// </summary>
        public bool IsPostLicense { get; set; }

        /// <summary>
        /// User-facing failure text from ValidateData, ValidateNewDatabaseSADate or a failed Run.
        /// ValidateData may join a friendly text and the raw server text with a separator marker.
        /// </summary>
        public string Message { get; set; }

        public string MessageDetails { get; set; }

        /// <summary>
        /// Starts as Running. Run sets Completed when no branch threw, and Run or the load helpers
        /// set Terminated when they catch an ASMException.
        /// </summary>
        public STATE State { get; set; }

        /// <summary>
        /// The constructor seeds this from Database.IsQuickDbAvailable. ValidateData clears it when
        /// the database name differs from the literal it compares with, and Run clears it for
        /// upgrades, after which the regular deployment steps are used.
        /// </summary>
        public bool IsQuickDbAvailable { get; set; }

        /// <summary>
        /// Indicates how many tasks make up the installation.
        /// </summary>
        public int NumberOfTasks
        {
            // Picks a count from the mode flags in priority order; the count is meant to match the
            // progress steps of the chosen path. With QuickDb, add-existing and the upgrade flags
            // are checked before IsEdit. Without QuickDb, IsEdit comes first.
            get
            {
                if (IsQuickDbAvailable)
                {
                    // This starting value survives only when no branch below matches, which leaves
                    // a plain QuickDb install under the compared database name.
                    int ret = 9;

                    if (IsAddExistingDatabase)
                    {
                        if (IsAddExistingDatabase)
                        {
                            // Example: add-existing with IsUpgrade and BackupDatabase gives 2 + 25
                            // = 27, and without a backup it gives 2 + 24 = 26.
                            ret = 2;	// create the site for the existing database
                            if (IsUpgrade)
                            {
                                ret += (_data.Database.BackupDatabase) ? 25 : 24;
                            }
                        }
                    }
                    else if (_data.Database.IsUpgrade)
                    {
                        // The configuration's own IsUpgrade flag is checked before the wizard
                        // property. Either one yields 25 with a backup and 24 without.
                        ret = (_data.Database.BackupDatabase) ? 25 : 24;
                    }
                    else if (IsUpgrade)
                    {
                        ret = (_data.Database.BackupDatabase) ? 25 : 24;
                    }
                    else if (IsEdit)
                    {
                        ret = 1;
                    }
                    else if (_data.Database.ASMDatabase != "BriveTor")
                    {
                        // A name other than the compared literal falls back to the regular count.
                        // This matches ValidateData, which turns QuickDb off for such a name.
                        ret = 25;
                    }

                    return ret;
                }
                else
                {
	                // Without QuickDb, edit mode wins over every other flag and reports a single
	                // step.
	                if (IsEdit)
                    {
                        return 1;
                    }
	                else if (IsAddExistingDatabase)
	                {
		                int ret = 2;	// create the site for the existing database
		                if (IsUpgrade)
		                {
			                ret += (_data.Database.BackupDatabase) ? 25 : 24;
		                }
		                return ret;
	                }
                    else if (IsUpgrade)
                    {
                        return _data.Database.BackupDatabase ? 25 : 24;
                    }
                    else if (_data.Database.IsUpgrade && IsNew)
                    {
                        // A new database whose configuration is flagged as an upgrade counts two
                        // more steps than a plain upgrade: 27 with a backup and 26 without.
                        return _data.Database.BackupDatabase ? 27 : 26;
                    }
                    else
                    {
                        return 25;
                    }
                }
            }
        }

        public bool IsEdit { get; set; }

        public bool IsNew { get; set; }

        public bool IsUpgrade { get; set; }

        public bool IsRestore { get; set; }

        public DatabaseConfig.ImpersonationType ImpersonationType { get; set; }

        public bool IsImpersonation { get; set; }

        public CONFIG_WIZARD_WEBSERVER_OPTION WebServerType { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Throws when data.Database is missing, and data itself must be non-null because its
        /// Database property is read first. The server starts out unvalidated, and impersonation
        /// defaults to the application pool identity until the caller changes it.
        /// </summary>
        public DatabaseDataDoer(ConfigurationData data, LicenseDataDoer licenseDoer)
        {
            if (data.Database == null)
            {
                throw new Exception("You need to configure you database before you can license.");
            }

            _licenseDoer = licenseDoer;
            _data = data;
            _isValidServer = false;
            // Queried once here; this class afterwards only ever turns the flag off.
            IsQuickDbAvailable = Database.IsQuickDbAvailable();
            ImpersonationType = DatabaseConfig.ImpersonationType.ApplicationPoolIdentity;
            State = STATE.Running;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false with Message set for failures the user can correct. An unresponsive
        /// license server is rethrown with its own message. Any other exception is logged and
        /// rethrown wrapped in a generic message asking the user to re-enter the database details.
        /// </summary>
        public bool ValidateData()
        {
            // Cleared so that a message from an earlier call does not survive a successful
            // validation.
            Message = null;

            try
            {
                // Turning QuickDb off here lasts for the rest of this instance and also changes
                // the count NumberOfTasks returns.
                if(IsQuickDbAvailable && _data.Database.ASMDatabase != "BriveTor")
                {
                    IsQuickDbAvailable = false;
                }

                string message = null;

                // In edit mode the server and database name checks are skipped, and only the
                // connection test below applies.
                if (!IsEdit)
                {
                    if (!Database.ValidateDatabaseServerName(_data.Database, out message))
                    {
                        Message = message;
                        return false;
                    }

                    if (!Database.ValidateDatabaseName(_data.Database, out message))
                    {
                        Message = message;
                        return false;
                    }
                }

                // On failure, GetFriendlyMessage maps known error codes in the text to short
                // guidance. When it finds one, the raw text follows after a separator marker.
                if (!Database.TestDatabaseServerConnection(_data.Database, out message, Database.TestConnectionNoise.Show))
                {
                    string friendlyMessage = GetFriendlyMessage(message);
                    if (!string.IsNullOrEmpty(friendlyMessage))
                    {
                        Message = friendlyMessage + "#TECH_DETAILS_SEPARATOR#" + message;
                    }
                    else
                    {
                        // Without a friendly mapping, a login failure still gets a credentials
                        // hint placed before the raw text.
                        if(message.Contains("Login failed for "))
                        {
                            message = "Please enter valid credentials.\n" + message;
                        }
                        
                        Message = message;
                    }
                    
                    return false;
                }

                // Reached only after a successful server connection. Run relies on this flag to
                // decide whether to proceed at all.
                _isValidServer = true;

                // Only a fresh install checks for name clashes. An existing database is accepted
                // only when IsShellDatabase says so. A missing one is rejected when files with its
                // name already sit in the server's default data and log directories.
                if (!IsUpgrade && !IsEdit && !IsAddExistingDatabase)
                {
                    if (Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out message,
                                                        Database.TestConnectionNoise.Show))
                    {
                        _isShellDb = Database.IsShellDatabase(_data.Database);
                        if (!_isShellDb)
                        {
                            Message = "This database already exists.\nPlease choose a different name.";
                            return false;
                        }
                    }
                    else
                    {
                        SQLServerInfo sqlServerInfo = Database.GetSQLServerInfo(_data.Database);

                        // Example: a database named Inv gives Inv.mdf in the default data
                        // directory and Inv_log.ldf in the default log directory.
                        string dataFileName = string.Format("{0}.mdf", _data.Database.ASMDatabase);
                        string logFileName = string.Format("{0}_log.ldf", _data.Database.ASMDatabase);

                        string dataFile = System.IO.Path.Combine(sqlServerInfo.DefaultDataDirectory, dataFileName);
                        string logFile = System.IO.Path.Combine(sqlServerInfo.DefaultLogDirectory, logFileName);

                        if (Database.DatabaseFilesExist(_data.Database, dataFile, logFile))
                        {
                            Message = "This database name cannot be used because files of this name already exist.\r\nThis can occur where a database has been renamed or detached.\r\n\r\nPlease use a different name to continue.";

                            return false;
                        }
                    }
                }

                // An upgrade needs the database itself to be reachable. Unless SkipSADateCheck is
                // set, the license's SA date is also compared with the build date.
                if (IsUpgrade)
                {
                    if (!Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out message,
                                                         Database.TestConnectionNoise.Show))
                    {
                        Message = "Failed to connect to the database. " + message;
                        return false;
                    }

                    if (!SkipSADateCheck)
                    {
                        DateTime buildDate = LicenseDataDoer.GetBuildDate();

                        DateTime? saDate = _licenseDoer.GetSADate();

                        // The dates are compared by calendar day, and an SA date equal to MinValue
                        // or MaxValue never blocks the upgrade. Example: an SA date one day before
                        // the build date blocks, while the same day passes because the times are
                        // dropped.
                        if (saDate != DateTime.MinValue && saDate != DateTime.MaxValue && saDate.GetValueOrDefault().Date < buildDate.Date)
                        {
                            Message = string.Format("Your Obrotro Subscription Advantage expired on {0}. In order to upgrade this database, you need a license whose Subscription Advantage expires after {1}. Please obtain a suitable new license and activate it in this wizard before continuing.",
                                saDate.GetValueOrDefault().Date.ToShortDateString(),
                                buildDate.Date.ToShortDateString());

                            return false;
                        }
                    }
                }

                // Runs in every mode, but it returns true at once unless IsNew is set and a
                // license file is being created.
                if (!ValidateNewDatabaseSADate()) return false;
            }
            catch (LicenseServerUnresponsive e)
            {
                // Caught before the general handler, so this case gets its own message instead of
                // the generic database one.
                throw new Exception("The license server did not respond. Please check that the \"BriveTor LicenseServer\" service is running.", e);
            }
            catch (Exception ex)
            {
                Logger.Exception("Error when processig details for the SQL instance and database" , ex);
                throw new Exception("An error occurred.\nPlease re-enter your database information.", ex);
            }

            return true;
        }

        /// <summary>
        /// Nothing needs preparing; it always reports success.
        /// </summary>
        public bool PreRun()
        {
            return true;
        }

        public bool IsAddExistingDatabase { get; set; }

        /// <summary>
        /// Runs exactly one path, checking IsEdit, then IsPostLicense, IsRestore, IsUpgrade and
        /// IsAddExistingDatabase, and otherwise a fresh install. Only ASMException is caught: it
        /// sets Terminated and Message and is rethrown wrapped. Other exceptions pass through and
        /// leave State as it was.
        /// </summary>
        public void Run()
        {
            try
            {
                string err = null;
                Message = null;

                // if the SQL server has not been validated
                if (!_isValidServer)
                {
                    // it may still be valid if a database has changed
                    ValidateData();
                }

                // ValidateData above may have set the flag. If it is still false, the else branch
                // throws with whatever message ValidateData left.
                if (_isValidServer)
                {
                    //if auto update is enabled in GUI could be update or install, so need to check provide value
                    if (!IsUpgrade)
                        IsUpgrade = _data.Database.IsUpgrade;

                    //if upgrade - we will do regular deployment of database
                    if (IsUpgrade)
                    {
                        // Upgrades never use QuickDb. Clearing the flag also sends a later
                        // post-license run through LoadDatabasePostLicense rather than
                        // CreateRepositoryPostLicense.
                        IsQuickDbAvailable = false;
                    }

                    // Edit mode applies the credentials and stores the updated configuration. It
                    // then verifies custom impersonation credentials and resets IIS when IIS is
                    // installed.
                    if (IsEdit)
                    {
                        RaiseUpdateDatabaseEvent("Setting credentials");
                        Database.SetLoginCredentials(_data.Database);
                        Database.UpdateDatabaseConfiguration(_data.Database);

                        if (IsImpersonation && ImpersonationType == DatabaseConfig.ImpersonationType.Custom)
                        {
                            if (!Database.AreValidCredentials(_data.Database, out err))
                            {
                                throw new ASMException(err);
                            }
                        }
                        
                        // IsIISInstalled fills these two values through out parameters; this path
                        // does not use them.
                        int prime = 0;
                        int asynch = 0;
                        if (IIS.IsIISInstalled(out prime, out asynch))
                        {
                            IIS.PerformIISReset();
                        }
                    }
                    else if (IsPostLicense)
                    {
                        // With QuickDb, the first pass already restored the data and created a
                        // site, so only the reporting repository is built here. Otherwise the
                        // repository, the OS images and the sites are handled by
                        // LoadDatabasePostLicense.
                        if (!IsQuickDbAvailable)
                        {
                            LoadDatabasePostLicense(_data.Database);
                        }
                        else
                        {
                            CreateRepositoryPostLicense(_data.Database);
                        }
                        
                        // Credentials are set for new installs. A plain upgrade keeps the existing
                        // ones, and IsNew forces them even when IsUpgrade is set.
                        if (!IsUpgrade || IsNew)
                        {
                            RaiseUpdateDatabaseEvent("Setting credentials");
                            Database.SetLoginCredentials(_data.Database);

                            if (IsImpersonation && ImpersonationType == DatabaseConfig.ImpersonationType.Custom)
                            {
                                // now check the credentials supplied, this needs to be done after running the SP
                                if (!Database.AreValidCredentials(_data.Database, out err))
                                {
                                    throw new ASMException(err);
                                }
                            }
                        }

                        // Marks creation as finished; the fresh-install branch sets this flag to
                        // true before it loads data.
                        _data.Database.IsDatabaseCreation = false;
                    }
                    else if (IsRestore)
                    {
                        // running as part of the restore
                        Database.RestoreDatabase(_data.Database);
                    }
                    else if (IsUpgrade)
                    {
                        // The backup runs before any upgrade step touches the database, and only
                        // when it is configured. NumberOfTasks likewise counts one more step when
                        // BackupDatabase is set.
                        if (_data.Database.BackupDatabase)
                        {
                            RaiseUpdateDatabaseEvent("Backing up your database");
                            Database.BackupDatabase(_data.Database);
                        }

                        // The custom pattern fixes the order as day, month, year, then a 24-hour
                        // time.
                        RaiseUpdateDatabaseEvent(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": Upgrade started" +
                                                 Environment.NewLine +
                                                 "----" + Environment.NewLine);

                        // if the database doesn't exist, we need to create it. All other operations assume existing database.
                        if (Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out err,
                                                            Database.TestConnectionNoise.Show))
                        {
                            LoadDatabase(_data.Database);
                        }
                    }
                    else if (IsAddExistingDatabase)
                    {
                        // Attaching an existing database only records its configuration and
                        // creates the sites; no data is loaded.
                        AddExistingDatabase();
                    }
                    else
                    {
                        // Stays true until the post-license branch clears it.
                        _data.Database.IsDatabaseCreation = true;
                        // QuickDb path: the database is restored from QuickDb, then the install,
                        // initialise, report, fingerprint and action steps run and one site is
                        // created, all within this pass.
                        if (IsQuickDbAvailable)
                        {

                            RaiseUpdateDatabaseEvent("Preparing the database");
                            Database.PrepareForDatabasePopulation(_data.Database);

                            RaiseUpdateDatabaseEvent("Restoring QuickDb");
                            Database.CreateQuickDb(_data.Database);

                            if (Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out err,
                                                                Database.TestConnectionNoise.Show))
                            {

                                RaiseUpdateDatabaseEvent("Installing the database");
                                Database.InstallDatabase(_data.Database);

                                RaiseUpdateDatabaseEvent("Initializing the database ");
                                Database.InitialiseDatabase(_data.Database);

                                RaiseUpdateDatabaseEvent("Installing reports");
                                Database.InstallRuleModules(_data.Database);

                                RaiseUpdateDatabaseEvent("Creating fingerprints");
                                Database.CreateFingerprints(_data.Database);

                                RaiseUpdateDatabaseEvent("Creating actions");
                                Database.CreateActionPresets(_data.Database);

                                // Set before site creation, so a later Run goes to the
                                // post-license branch and only builds the reporting repository
                                // there.
                                IsPostLicense = true;

                                RaiseUpdateDatabaseEvent("Creating the site");

                                // The bitness comes from the wizard's Website settings. Only the
                                // site with the true argument is created here, while the
                                // non-QuickDb path creates one with true and one with false.
                                SiteInstance.CreateSite(_data.Database, (_data.Website.ServerType == WebsiteConfig.WebServerType.Server_32Bit) ? ClientSite.WebServerTypeEnum.IIS32 : ClientSite.WebServerTypeEnum.IIS64,
                                                    true);
                            }
                            else
                            {
                                // The restored database could not be reached, so the connection
                                // error becomes the ASMException handled at the end of Run.
                                throw new ASMException(err);
                            }

                        }
                        else
                        {
                            RaiseUpdateDatabaseEvent("Creating your database");
                            // If the database already exists, we don't need to create it. Use the existing database.
                            if (!_isShellDb)
                            {
                                // CreateDatabase and the connection test share err, so the
                                // exception carries the text of whichever one failed. The && means
                                // the connection test runs only after creation succeeded.
                                if (Database.CreateDatabase(_data.Database, out err) &&
                                    Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out err,
                                                                    Database.TestConnectionNoise.Show))
                                {
                                    LoadDatabase(_data.Database);
                                }
                                else
                                {
                                    throw new ASMException(err);
                                }
                            }
                            else
                            {
                                // A shell database that ValidateData accepted is loaded in place
                                // after a connection test, without being created.
                                if (Database.TestDatabaseConnection(_data.Database.ASMDatabase, _data.Database, out err,
                                                                    Database.TestConnectionNoise.Show))
                                {
                                    LoadDatabase(_data.Database);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // shouldn't really get to here, but just in case report the error
                    throw new ASMException(Message);
                }

                // Reached by every branch that did not throw.
                State = STATE.Completed;
            }
            catch (ASMException e)
            {
                State = STATE.Terminated;
                Message = e.Message.ToString();
                Logger.Error("{0} - {1}", e.Message, e.InnerException);
                throw new ASMException(e.Message.ToString(), e);
            }
        }

        /// <summary>
        /// Load data into the empty database
        /// </summary>
        /// <param name="db"></param>
        private void LoadDatabase(DatabaseConfig db)
        {
            // Runs the population steps in a fixed order, announcing each one through the progress
            // event with upgrade or install wording chosen by IsUpgrade. An ASMException sets
            // Terminated and is rethrown wrapped, and Run's own handler then wraps it again.
            try
            {
                RaiseUpdateDatabaseEvent("Preparing the database");
                Database.PrepareForDatabasePopulation(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading the database" : "Installing the database");
                Database.InstallDatabase(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading OS image deltas" : "Assembling OS image deltas");
                Database.InstallDeprecatedData(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading external data" : "Installing external data");
                Database.InstallExternalData(db);

                RaiseUpdateDatabaseEvent("Initializing the database");
                Database.InitialiseDatabase(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading reports" : "Installing reports");
                Database.InstallRuleModules(db);

                RaiseUpdateDatabaseEvent("Configuring OS images");
                Database.ConfigureSnapShots(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading fingerprints" : "Creating fingerprints");
                Database.CreateFingerprints(db);

                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading actions" : "Creating actions");
                Database.CreateActionPresets(db);

                // Reached only when every step succeeded. It switches the next Run to the
                // post-license branch.
                IsPostLicense = true;

            }
            catch (ASMException e)
            {
                State = STATE.Terminated;
                Message = e.Message.ToString();
                Logger.Error("{0} - {1}", e.Message, e.InnerException);
                throw new ASMException(e.Message.ToString(), e);
            }
        }
        
        /// <summary>
        /// Load the license - creates the repository
        /// </summary>
        /// <param name="db"></param>
        private void LoadDatabasePostLicense(DatabaseConfig db)
        {
            // Upgrades first prepare the reporting data. Every mode then builds the repository and
            // loads the OS images between the prepare and finish calls, with each image as its own
            // progress step.
            try
            {
                if(IsUpgrade)
                {
                    RaiseUpdateDatabaseEvent("Preparing reporting data");
                    Database.PrepareReportingData(db);
                }
                
                RaiseUpdateDatabaseEvent(IsUpgrade ? "Upgrading the repository" : "Creating the repository");
                Database.CreateReportingRepository(db);

                RaiseUpdateDatabaseEvent("Preparing to load OS images");
                Database.PrepareForSnapshotLoading(db);

                // Images load one at a time between PrepareForSnapshotLoading and
                // FinishSnapshotLoading. Adding or removing one changes the number of progress
                // steps that NumberOfTasks is meant to match.
                RaiseUpdateDatabaseEvent("Loading Windows 8.1 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.CLNT_Win8);

                RaiseUpdateDatabaseEvent("Loading Windows 7 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.CLNT_Win7);

                RaiseUpdateDatabaseEvent("Loading Windows Vista image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.CLNT_Vista);

                RaiseUpdateDatabaseEvent("Loading Windows XP image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.CLNT_XP);

                RaiseUpdateDatabaseEvent("Loading Windows 2000 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.CLNT_2000);

                RaiseUpdateDatabaseEvent("Loading Windows Server 2012 R2 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.SVR_2012);

                RaiseUpdateDatabaseEvent("Loading Windows Server 2008 R2 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.SVR_2008R2);

                RaiseUpdateDatabaseEvent("Loading Windows Server 2008 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.SVR_2008);

                RaiseUpdateDatabaseEvent("Loading Windows Server 2003 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.SVR_2003);

                RaiseUpdateDatabaseEvent("Loading Windows Server 2000 image");
                Database.LoadSnapshot(db, OsSnapshotLoader.OSSnapshotVersion.SVR_2000);

                RaiseUpdateDatabaseEvent("Completing OS image loading");
                Database.FinishSnapshotLoading(db);

                // New installs, or IsNew together with an upgrade, get two sites (first with true,
                // then with false) plus the default rule modules. Otherwise the existing site's
                // IIS request limits are applied again.
                if(!IsUpgrade || IsNew)
                {
                    RaiseUpdateDatabaseEvent("Creating the site");

                    SiteInstance.CreateSite(db, (_data.Website.ServerType == WebsiteConfig.WebServerType.Server_32Bit) ? ClientSite.WebServerTypeEnum.IIS32 : ClientSite.WebServerTypeEnum.IIS64, true);
                    SiteInstance.CreateSite(db, (_data.Website.ServerType == WebsiteConfig.WebServerType.Server_32Bit) ? ClientSite.WebServerTypeEnum.IIS32 : ClientSite.WebServerTypeEnum.IIS64, false);
                    Database.SetDefaultRuleModules(db);
                }
                else //we are upgrading the image or adding a existing database
                {
                    //apply the maximum allowed upload size to the existing site
                    int prime = 0;
                    int asynch = 0;
                    if (IIS.IsIISInstalled(out prime, out asynch))
                    {
                        // The reports base URL comes from server configuration built from the
                        // production-server registry setting. Its virtual directory names the site
                        // to update, and the limits are applied only when that site exists.
                        IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.ProductionServer));
                        string baseUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        string vDir = IIS.GetVirtualDirFromBaseUrl(baseUrl);
                        if (IIS.DoesWebsiteExist(Machine.GetComputerName(), vDir))
                        {
                            IIS.IISSetMaxAllowedContentLength(Machine.GetComputerName(), vDir, vDir, IIS.MAX_ALLOWED_CONTENT_LENGTH, IIS.MAX_REQUEST_LENGTH, IIS.EXECUTION_TIMEOUT, prime, asynch);
                        }
                    }
                    
                    // On this path, add-existing also records the configuration and creates both
                    // sites, taking the bitness from the reports URL instead of the Website
                    // settings.
                    if(IsAddExistingDatabase)
                    {
                        AddExistingDatabase();
                    }
                    // The IIS reset comes last, after any site changes above, and IsIISInstalled
                    // is queried again for it.
                    if (IIS.IsIISInstalled(out prime, out asynch))
                    {
                        IIS.PerformIISReset();
                    }
                }
            }
            catch (ASMException e)
            {
                State = STATE.Terminated;
                Message = e.Message.ToString();
                Logger.Error("{0} - {1}", e.Message, e.InnerException);
                throw new ASMException(e.Message.ToString(), e);
            }
        }

        /// <summary>
        /// Load the license - creates the repository
        /// </summary>
        /// <param name="db"></param>
        private void CreateRepositoryPostLicense(DatabaseConfig db)
        {
            // for QuickDb this basically does the reporting - data install.
            if (IsUpgrade || IsQuickDbAvailable)
            {
                // When called from Run, IsQuickDbAvailable is true, so the reporting data is
                // always prepared before the repository is created.
                Database.PrepareReportingData(db);
            }
            Database.CreateReportingRepository(db);
        }

        /// <summary>
        /// Stores the updated database configuration, then creates two sites, with true and with
        /// false. Their bitness is taken from the reports base URL rather than from the wizard's
        /// Website settings.
        /// </summary>
        private void AddExistingDatabase()
        {
            RaiseUpdateDatabaseEvent("Adding Existing database reference");
            Database.UpdateDatabaseConfiguration(_data.Database);

            // InitServerConfig is called with the production-server registry setting before the
            // reports base URL is read from the ServerConfiguration singleton.
            IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.ProductionServer));
            string baseUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
            WebsiteConfig.WebServerType serverType = IIS.GetServerTypeFromBaseUrl(baseUrl);

            RaiseUpdateDatabaseEvent("Creating the site");

            SiteInstance.CreateSite(_data.Database, (serverType == WebsiteConfig.WebServerType.Server_32Bit) ? ClientSite.WebServerTypeEnum.IIS32 : ClientSite.WebServerTypeEnum.IIS64, true);
            SiteInstance.CreateSite(_data.Database, (serverType == WebsiteConfig.WebServerType.Server_32Bit) ? ClientSite.WebServerTypeEnum.IIS32 : ClientSite.WebServerTypeEnum.IIS64, false);
        }

        /// <summary>
        /// raises the update event
        /// </summary>
        /// <param name="update"></param>
        private void RaiseUpdateDatabaseEvent(string update)
        {
            // The null check skips the call when nobody has subscribed. Otherwise this instance is
            // the sender and the text travels in UpdateEventArgs.
            if (_updateDatabaseEvent != null)
            {
                _updateDatabaseEvent(this, new UpdateEventArgs(update));
            }
        }

        #region Find a SQL Server

        /// <summary>
        /// Finds the SQL servers.
        /// </summary>
        /// <returns>a list containing the SQL servers</returns>
        internal List<string> FindSQLServers()
        {
            // Shows a modal dialog. The instance table is read only when the dialog returns OK,
            // and otherwise the list comes back empty.
            List<string> instanceList = new List<string>();
            using (FormFindSQLInstances form = new FormFindSQLInstances())
            {
                form.ShowDialog();
                if (DialogResult.OK == form.DialogResult &&
                    form.SQLInstances != null &&
                    form.SQLInstances.Rows != null)
                {
                    foreach (DataRow row in form.SQLInstances.Rows)
                    {
                        // Column 0 supplies the server name and column 1 an optional instance
                        // name. Example: server DBHOST with instance SQLEXPRESS gives
                        // DBHOST\SQLEXPRESS, while a DBNull instance leaves just DBHOST.
                        string servername = row[0] as string;
                        if (DBNull.Value != row[1])
                        {
                            servername += "\\" + row[1];
                        }
                        instanceList.Add(servername);
                    }
                }
            }

            return instanceList;
        }

        /// <summary>
        /// Finds the BriveTor databases in instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="auth_type">The auth_type.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        internal List<string> FindBriveTorDatabasesInInstance(string instance, SQLAuthenticationType auth_type, string username = "", string password = "")
        {
            // Builds a connection string for the chosen authentication type and hands it to
            // CheckIfAppDNADB. Any other authentication value returns the empty list.
            List<string> db = new List<string>();

            switch (auth_type)
            {
                case SQLAuthenticationType.SQLServerAuthentication:
                    {
                        SqlConnectionStringBuilder sqlServerConnectionBuilder = new SqlConnectionStringBuilder();
                        // Null inputs are replaced with empty strings before they reach the
                        // builder.
                        sqlServerConnectionBuilder.DataSource = instance ?? string.Empty;
                        sqlServerConnectionBuilder.UserID = username ?? string.Empty;
                        sqlServerConnectionBuilder.Password = password ?? string.Empty;
                        String sqlServerConenctionString = sqlServerConnectionBuilder.ConnectionString;
                        db = CheckIfAppDNADB(sqlServerConenctionString);
                        break;
                    }
                case SQLAuthenticationType.WindowsAuthentication:
                    {
                        SqlConnectionStringBuilder windowsAuthenticationBuilder = new SqlConnectionStringBuilder();
                        windowsAuthenticationBuilder.DataSource = instance ?? string.Empty;
                        // Integrated security connects as the current Windows identity, so no user
                        // name or password is set.
                        windowsAuthenticationBuilder.IntegratedSecurity = true;
                        String windowsAuthenticationStringTemplate = windowsAuthenticationBuilder.ConnectionString;
                        db = CheckIfAppDNADB(windowsAuthenticationStringTemplate);
                        break;
                    }
            }

            return db;
        }

        /// <summary>
        /// Checks if briveTor database given authentication string.
        /// </summary>
        /// <param name="WindowsAuthenticationStringTemplate">The windows authentication string template.</param>
        internal static List<string> CheckIfAppDNADB(String WindowsAuthenticationStringTemplate)
        {
            // Opens one connection, lists every database on the server, switches to each in turn
            // and keeps those that have a table named exactly db_version. The name kept is the
            // TABLE_CATALOG of the first matching row.
            List<string> return_db = new List<string>();
            SqlConnection conn = new SqlConnection(WindowsAuthenticationStringTemplate);
            try
            {
                conn.Open();
                DataTable databases = conn.GetSchema("Databases");
                foreach (DataRow database in databases.Rows)
                {
                    //Read the database name from data table.
                    using (SqlConnection sqlCon = new SqlConnection())
                    {
                        String databaseName = database[0] as String;
                        // ChangeDatabase reuses the one open connection instead of opening a new
                        // one for each database.
                        conn.ChangeDatabase(databaseName);

                        //Look for tables that have name exactly as db_version
                        DataTable theDatabaseTables = conn.GetSchema("Tables", new String[] { null, null, "db_version", null });

                        if (theDatabaseTables.Rows.Count > 0)
                        {
                            return_db.Add(theDatabaseTables.Rows[0]["TABLE_CATALOG"].ToString());
                        }
                    }
                }
            }
            catch (SqlException exc)
            {
                // A SqlException, such as a failed login or a database that cannot be switched to,
                // is shown in a message box and ends the scan. Databases found before it are still
                // returned.
                MessageBox.Show(exc.Message);
                
            }
            conn.Close();
            return return_db;

        }


        #endregion

        /// <summary>
        /// Maps connection error text to guidance by substring, and the credentials check is tested
        /// first. Any other text yields an empty string, which makes ValidateData fall back to the
        /// raw message.
        /// </summary>
        private string GetFriendlyMessage(string message)
        {
            if (message.Contains("error: 0"))
            {
                return "Please enter valid credentials.";
            }
            if (message.Contains("error: 25") || message.Contains("error: 26") || message.Contains("error: 28") || message.Contains("error: 40"))
            {
	            return "Please enter a valid database server instance.";
            }
            
            return String.Empty;
        }

        /// <summary>
        /// Checks only new databases activated from a license file. That file's SA date must exist
        /// and fall on or after the build date, compared by day. Otherwise Message explains the
        /// problem and false is returned.
        /// </summary>
        internal bool ValidateNewDatabaseSADate()
        {
            // only want to do this if we are creating a new database
            if (!IsNew) return true;

            // check if we are doing a live activation
            if (_data.License.Action != LicenseConfig.LicensingAction.CreateLicenseFile) return true;
            // get the expected build date of the database
            DateTime buildDate = LicenseDataDoer.GetBuildDate();
            // get the SA date of the license file
            DateTime? saDate = null;
            // exp is copied into saDate only when it has a value, so a null result triggers the
            // missing-date message below.
            DateTime? exp = _licenseDoer.GetSADate(_data.License.LicenseFilename);

            if (exp != null)
            {
                saDate = exp.Value;
            }
            if (saDate == null)
            {
                Message = "This license file does not have a valid Subscription Advantage expiry date.";
                return false;
            }

            // Example: an SA date on the same day as the build date passes, and one day earlier
            // fails.
            if (saDate.Value.Date < buildDate.Date)
            {
                Message = string.Format("This license file has a Subscription Advantage expiry date of {0}. In order to activate this database for this version of BriveTor, you need a license whose Subscription Advantage expires after {1}. Please obtain a suitable new license file before continuing.",
                    saDate.Value.Date.ToShortDateString(),
                    buildDate.Date.ToShortDateString());
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// When true, ValidateData skips the upgrade SA check against the active license;
        /// ValidateNewDatabaseSADate does not read this flag.
        /// </summary>
        public bool SkipSADateCheck { get; set; }
    }
}
