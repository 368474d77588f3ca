/*
 * Runs a configuration wizard by building an ordered list of sub-doers (website, database,
 * license, client site) for the chosen wizard option, then running them one after another on a
 * background thread. AddPath must be called before ValidateData, NumberOfTasks or Run, because all
 * three walk the path it builds. The sub-doers share the ConfigurationData passed to the
 * constructor; the client site doer gets only its site instance part. Run starts the worker, and
 * progress from the sub-doers is posted back to the context Run captured. Completion reports the
 * outcome through UpdateEvent and then signals the wizard's exit event. The class also migrates a
 * previous installation during construction, repairs web site and site-list setup, reads and
 * writes configuration data as XML, and keeps the wizard's page-option history.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebConfig;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.SystemCheck;
using SiteInstance = BriveTor.ASM.SystemCheck.SiteInstance;
using Environment = System.Environment;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Principal;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic;
using ZenraDex.Properties;

namespace ZenraDex.DataClasses
{
    /// <summary>
    /// Coordinates the sub-doers and implements IDataDoer itself, so callers drive it with the same
    /// ValidateData, Run and State members that each sub-doer exposes.
    /// </summary>
    public sealed class ConfigurationDataDoer : IDataDoer
    {
        #region Variables

        /// <summary>Object to be used as a mutex for synchronization.</summary>
        private readonly object _sync = new object();

        /// <summary>
        /// Sets the run order for Run and the set of doers walked by ValidateData, NumberOfTasks
        /// and GetLastError. One doer object may appear more than once, and it then runs once per
        /// entry.
        /// </summary>
        private List<IDataDoer> _dataDoerPath = new List<IDataDoer>();

        /// <summary>Operation tracking.</summary>
        private CancelInfo _taskContext = null;

        /// <summary>Async operation element.</summary>
        private AsyncOperation _async = null;
        /// <summary>
        /// Shared with every sub-doer created in AddPath, so values one doer writes into it are
        /// seen by the doers that run after it.
        /// </summary>
        private ConfigurationData _configData = null;
        /// <summary>
        /// Backing field for Message; a null or empty value makes the getter fall back to the
        /// sub-doers' messages.
        /// </summary>
        private string _message;
        /// <summary>
        /// Set by the constructor after a migration attempt and read by GetSummary to add the note
        /// about configuring clients. It is set whether or not the migration body succeeded,
        /// because that method catches its own exceptions.
        /// </summary>
        private bool _isMigrationRequired = false;

        /// <summary>
        /// Object for handling Database configuration and delivery
        /// </summary>
        private DatabaseDataDoer _databaseDoer = null;

        /// <summary>
        /// Object for handling License configuration and delivery.
        /// </summary>
        private LicenseDataDoer _licenseDoer = null;

        /// <summary>
        /// Object for handling Client website configuration and delivery.
        /// </summary>
        private ClientsiteDataDoer _clientsiteDataDoer = null;

        /// <summary>
        /// Object for handling Web configuration and delivery.
        /// </summary>
        private WebsiteDataDoer _websiteDataDoer = null;

        /// <summary>
        /// Raised on the context captured by Run: once for each forwarded sub-doer progress event,
        /// and once at completion with the summary text.
        /// </summary>
        public event UpdateEventHandler UpdateEvent;
        #endregion

        #region Properties

        /// <summary>
        /// Filled by OnTaskCompleted only when the run ends in FINISHED; after a failed or
        /// cancelled run it keeps whatever it held before.
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// Prefers a message that was set explicitly; when none is set, it returns the first
        /// non-empty message among the path's doers, or an empty string.
        /// </summary>
        public string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(_message))
                {
                    return _message;
                }
                else
                {
                    return GetLastError();
                }
            }
            set
            {
                _message = value;
            }
        }

        public string MessageDetails { get; set; }

        /// <summary>
        /// TaskWorker sets this to IN_PROGRESS and then to FINISHED or ERROR; a cancelled run
        /// leaves it at IN_PROGRESS.
        /// </summary>
        public STATE State { get; set; }

        /// <summary>
        /// Adds the task counts of each known sub-doer that is present in the path. Presence is
        /// tested with Contains, so a doer listed twice is counted once: for a path of website,
        /// database, license, database with counts 2, 3 and 1, the result is 6.
        /// </summary>
        public int NumberOfTasks
        {
            get
            {
                int count = 0;

                // Contains compares references, so only the doer objects created by the latest
                // AddPath call match.
                if (_dataDoerPath.Contains(_databaseDoer))
                {
                    count += _databaseDoer.NumberOfTasks;
                }

                if (_dataDoerPath.Contains(_licenseDoer))
                {
                    count += _licenseDoer.NumberOfTasks;
                }

                if (_dataDoerPath.Contains(_websiteDataDoer))
                {
                    count += _websiteDataDoer.NumberOfTasks;
                }

                if (_dataDoerPath.Contains(_clientsiteDataDoer))
                {
                    count += _clientsiteDataDoer.NumberOfTasks;
                }

                return count;
            }
        }

        /// <summary>
        /// Replaced on every AddPath call, and null for options that create no database doer, such
        /// as EDIT_WEBSITE.
        /// </summary>
        public DatabaseDataDoer DatabaseDoer
        {
            get
            {
                return _databaseDoer;
            }
        }

        public LicenseDataDoer LicenseDoer
        {
            get
            {
                return _licenseDoer;
            }
        }

        public ClientsiteDataDoer ClientsiteDataDoer
        {
            get
            {
                return _clientsiteDataDoer;
            }
        }

        public WebsiteDataDoer WebsiteDataDoer
        {
            get
            {
                return _websiteDataDoer;
            }
        }

        public bool IsExistingInstallation { get; set; }

        public bool IsClientInstallation { get; set; }

        public bool IsUpgrade { get; set; }
        /// <summary>
        /// Always true, whatever option was chosen.
        /// </summary>
        public bool Automation { get { return true; } }
        #endregion
        #region .ctors

        /// <summary>
        /// Does real work: it points IIS at the web site directory stored in the registry and, when
        /// a previous installation is detected, migrates it at once. Creating this object can
        /// therefore change IIS and registry state.
        /// </summary>
        public ConfigurationDataDoer(ConfigurationData configData)
        {
            _configData = configData;
            // Set before the migration check. Later IIS calls in this class, such as the
            // InitServerConfig calls in CheckConfigurationIntegrity, read this directory.
            IIS.WebsiteDirectory = Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory);
            if (IsMigrationToBriveTorRequired())
            {
                Logger.AppendToLogFile("Migrating ...", System.Diagnostics.TraceLevel.Info);
                MigrationToBriveTor();
                // Recorded even when the migration body failed, because MigrationToBriveTor logs
                // and swallows its own exceptions.
                _isMigrationRequired = true;
            }
        }
        #endregion

        /// <summary>
        /// Reads a ConfigurationData from the XML file at filename. On any failure, such as a
        /// missing file or malformed XML, it logs the error and returns the data argument
        /// unchanged, so callers get their current data back rather than null.
        /// </summary>
        public static ConfigurationData DeserializeObject(ConfigurationData data, string filename)
        {
            try
            {
                ConfigurationData app = new ConfigurationData();
                app = data;

                XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationData));
                // The file is read as UTF-8, the same encoding SerializeObject writes.
                StreamReader reader = new StreamReader(filename, Encoding.UTF8);
                XmlTextReader xmlReader = new XmlTextReader(reader);
                // A null resolver stops the reader from fetching external DTDs or entities that
                // the file refers to.
                xmlReader.XmlResolver = null;

                // The cast matches the type the serializer was built for, so a successful read
                // always yields a ConfigurationData.
                app = (ConfigurationData)serializer.Deserialize(xmlReader);

                return app;
            }
            catch(Exception customEx)
            {
                Logger.AppendToLogFile(customEx.Message, System.Diagnostics.TraceLevel.Info);
                Logger.Exception("Error attempting to import configuration data:", customEx);
                return data;
            }
        }

        /// <summary>
        /// Writes data as tab-indented UTF-8 XML without an XML declaration, with each attribute on
        /// its own line. Errors are logged and not rethrown, so the caller cannot tell whether the
        /// file was written.
        /// </summary>
        public static void SerializeObject(ConfigurationData data, string filename)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationData));
                // The false argument overwrites any existing file instead of appending to it.
                StreamWriter stream = new StreamWriter(filename, false, Encoding.UTF8);
                using (StreamWriter s = stream)
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = "\t";
                    settings.NewLineOnAttributes = true;
                    settings.OmitXmlDeclaration = true;
                    XmlWriter writer = XmlWriter.Create(stream, settings);
                    serializer.Serialize(writer, data);
                }
            }
            catch (Exception customEx)
            {
                Logger.AppendToLogFile(customEx.Message, System.Diagnostics.TraceLevel.Info);
                Logger.Exception("Error attempting to export configuration data:", customEx);
            }
        }

        /// <summary>
        /// Builds the run path for one wizard option. Each call discards the previous path, clears
        /// the website and database doers and creates a new license doer, so event handlers are
        /// attached only to the fresh objects. Options not handled below leave the path empty, and
        /// Run then finishes at once with state FINISHED.
        /// </summary>
        public void AddPath(CONFIG_WIZARD_OPTION option)
        {
            _dataDoerPath.Clear();

            _websiteDataDoer = null;
            _databaseDoer = null;

            // Created first because every DatabaseDataDoer below receives it in its constructor.
            _licenseDoer = new LicenseDataDoer (_configData);

            switch (option)
            {
                // Database-only path: the license doer is handed to the database doer, but it is
                // not run on its own and its events are not forwarded.
                case CONFIG_WIZARD_OPTION.NEW_DATABASE_SAME_WEB:
                case CONFIG_WIZARD_OPTION.NEW_DATABASE_SAME_WEB_ADD_CLIENT:
                case CONFIG_WIZARD_OPTION.NEW_DATABASE_SAME_WEB_ADD_MASTER:
                    //
                    // Adding or modifying the database
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsNew = true;
                    _dataDoerPath.Add(_databaseDoer);
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    break;

                case CONFIG_WIZARD_OPTION.SUB_MASTER_DATABASE:
                case CONFIG_WIZARD_OPTION.SUB_CLIENT_DATABASE:
                case CONFIG_WIZARD_OPTION.SUB_EXTERNAL_DATABASE:
                    //
                    // Adding sub database to the configuration
                    //
                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsNew = true;
                    _websiteDataDoer.SetIdentity = true;
                    // The path is website, database, license, database, so the same database doer
                    // runs a second time after the license step.
                    _dataDoerPath.Add(_websiteDataDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_licenseDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;
                    break;

                // Same four-step path as the sub-database options; only the identity handling
                // depends on the server type.
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_CT:
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_NT:
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_NT_AWS:
                    //
                    // New installation
                    //
                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsNew = true;

                    // The AWS server type sets IsAWS on the website doer instead of SetIdentity,
                    // so this path never sets both flags.
                    if (_configData.Website.ServerType == WebsiteConfig.WebServerType.AWS)
                    {
                        _websiteDataDoer.IsAWS = true;
                    }
                    else
                    {
                        _websiteDataDoer.SetIdentity = true;
                    }

                    _dataDoerPath.Add(_websiteDataDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_licenseDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;
                    break;

                // Same path as a new install, but the website doer is marked as existing and
                // always sets its identity, whatever the server type.
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_MULTIPLE_INSTANCE:
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_MULTIPLE_INSTANCE_AWS:
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_MULTIPLE_INSTANCE_CT:
                    //
                    // New installation
                    //
                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _websiteDataDoer.IsExisting = true;
                    _websiteDataDoer.SetIdentity = true;

                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsNew = true;
                    _dataDoerPath.Add(_websiteDataDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_licenseDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;
                    break;

                // Both edit options run the website and then the database. The license doer is
                // created but left out of the path, and its events are not forwarded.
                case CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION:
                case CONFIG_WIZARD_OPTION.EDIT_CREDENTIALS:
                    //
                    // Edit: modify everything
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsEdit = true;

                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _websiteDataDoer.IsExisting = true;
                    _websiteDataDoer.SetIdentity = true;
                    _websiteDataDoer.IsEditingNoRecreate = true;
                    _dataDoerPath.Add(_websiteDataDoer);
                    _dataDoerPath.Add(_databaseDoer);

                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    
                    break;

                case CONFIG_WIZARD_OPTION.ADD_CLIENT:
                    //
                    // Add Client
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    // Neither doer gets any flag for this option; the path repeats the website,
                    // database, license, database order.
                    _websiteDataDoer = new WebsiteDataDoer(_configData);

                    _dataDoerPath.Add(_websiteDataDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_licenseDoer);
                    _dataDoerPath.Add(_databaseDoer);

                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;

                    break;

                // The client site doer receives only the site instance part of the configuration.
                // This is the only option that creates this doer.
                case CONFIG_WIZARD_OPTION.ADD_CLIENTSITE:
                    //
                    // Add Client Website
                    //
                    _clientsiteDataDoer = new ClientsiteDataDoer(_configData.SiteInstance);

                    _dataDoerPath.Add(_clientsiteDataDoer);

                    _clientsiteDataDoer.UpdateClientsiteEvent += UpdateConfigurationEvent;
                    break;

                // Website-only path in editing mode.
                case CONFIG_WIZARD_OPTION.EDIT_WEBSITE:
                    //
                    // Edit web server
                    //
                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _websiteDataDoer.IsEditing = true;

                    _dataDoerPath.Add(_websiteDataDoer);

                    _websiteDataDoer.UpdateWebsiteEvent += UpdateConfigurationEvent;
                    break;

                // The database doer is listed twice and runs twice, followed by the website doer.
                // Only the database doer's events are forwarded, so website progress for this
                // option does not reach UpdateEvent.
                case CONFIG_WIZARD_OPTION.DB_UPGRADE_LICENSE_EXISTING:
                case CONFIG_WIZARD_OPTION.DB_UPGRADE_LICENSE:
                    //
                    // Upgrade Database Server only + upgrade license
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsUpgrade = true;
                    _websiteDataDoer = new WebsiteDataDoer(_configData);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_websiteDataDoer);
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    break;

                // Only the license doer runs. The database doer built here is not in the path and
                // is reachable only through DatabaseDoer.
                case CONFIG_WIZARD_OPTION.LICENSE_UPGRADE:
                    //
                    // Upgrade the license only
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsUpgrade = true;

                    _dataDoerPath.Add(_licenseDoer);
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;
                    break;

                // As with LICENSE_UPGRADE, only the license doer runs. The database doer, which is
                // not run, also has SkipSADateCheck set.
                case CONFIG_WIZARD_OPTION.DB_UPGRADE_ADD_MODULES:
                case CONFIG_WIZARD_OPTION.ADD_LICENSE:
                    //
                    // New Database Server add module or add license
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsUpgrade = true;
                    _databaseDoer.SkipSADateCheck = true;

                    _dataDoerPath.Add(_licenseDoer);
                    _licenseDoer.UpdateLicenseEvent += UpdateConfigurationEvent;
                    break;

                // Nothing is added to the path, so NumberOfTasks is zero and Run completes without
                // running any step; the database doer is only configured.
                case CONFIG_WIZARD_OPTION.NEW_DATABASE_LICENSE_EXISTING_ADD_CLIENT:
                case CONFIG_WIZARD_OPTION.NEW_DATABASE_LICENSE_EXISTING_SAME_WEB:
                    //
                    // Adding database and license existing
                    //
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    _databaseDoer.IsUpgrade = true;
                    _databaseDoer.SkipSADateCheck = true;
                    break;

                // The database doer is listed twice and so runs twice; no website or license step
                // is included.
                case CONFIG_WIZARD_OPTION.ADD_EXISTING_MASTER:
                    //
                    // Add an existing database
                    //
                    
                    _databaseDoer = new DatabaseDataDoer(_configData, _licenseDoer);
                    
                    _dataDoerPath.Add(_databaseDoer);
                    _dataDoerPath.Add(_databaseDoer);
                    _databaseDoer.UpdateDatabaseEvent += UpdateConfigurationEvent;
                    
                    break;
            }
        }

        /// <summary>
        /// Calls ValidateData on every doer in the path without stopping at the first failure, so
        /// each doer can record its own message; a doer listed twice is validated twice. Message is
        /// cleared first so that the getter afterwards reports the first doer message it finds.
        /// </summary>
        public bool ValidateData()
        {
            Message = null;
            bool valid = true;
            foreach (IDataDoer dataDoer in _dataDoerPath)
            {
                if (!dataDoer.ValidateData())
                {
                    valid = false;
                }
            }

            return valid;
        }
        /// <summary>
        /// Detects a previous installation that still needs migrating. The redirect-path setting
        /// must be empty, and the earlier install directory must be set, contain the expected
        /// marker text and exist on disk. The migration writes the redirect-path setting when it
        /// completes, which makes this method return false on later runs.
        /// </summary>
        bool IsMigrationToBriveTorRequired()
        {
            bool migrate = false;
            string previousInstallationDir = Registry.GetUpgradeSetting(Registry.RegistrySetting.LanroNiaPath);
            string urlRedirectPath = Registry.LoadSetting(Registry.RegistrySetting.URLRedirectPath);
            // The redirect-path check comes first, so a finished migration returns false before
            // any directory lookup.
            if (string.IsNullOrEmpty(urlRedirectPath) && !string.IsNullOrEmpty(previousInstallationDir) && previousInstallationDir.Contains("LanroNia"))
            {
                DirectoryInfo previousInstallationInfo = new DirectoryInfo(previousInstallationDir);
                if (previousInstallationInfo.Exists)
                {
                    migrate = true;
                    Logger.AppendToLogFile("Migration necessary", System.Diagnostics.TraceLevel.Info);
                }
            }

            return migrate;
        }
        /// <summary>
        /// Moves a completed earlier installation over. When IIS is present, it recreates the web
        /// site under the default name on the legacy application pool; it then loads the database
        /// configuration from the right source and creates any missing site lists. An exception is
        /// logged and dropped, the redirect-path marker is then not written, and the next
        /// construction tries again.
        /// </summary>
        void MigrationToBriveTor()
        {
            try
            {
                string wizardComplete = Registry.LoadSetting(Registry.RegistrySetting.WizardComplete);
                // Only an earlier wizard run recorded as complete is migrated; otherwise nothing
                // happens and the marker is not set either.
                if(!string.IsNullOrEmpty(wizardComplete) && wizardComplete == "Complete")
                {
                    int port;
                    int sslPort;
                    bool bIISInstalled = IIS.IsIISInstalled(out port, out sslPort);
                    IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory));
                    if (bIISInstalled)
                    {
                        // 1- Modify the web site .
                        string baseUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        // The legacy site's pool is read before the old site is deleted, so the
                        // new default site can run under that pool.
                        string appPool = IIS.GetApplicationPool(WebsiteConfig.LEGACY_WEBSITENAME);
                        // The old site is located through the virtual directory part of the
                        // configured reports base URL.
                        IIS.DeleteIISWebsite(IIS.GetVirtualDirFromBaseUrl(baseUrl));
                        IIS.CreateIISWebSite(true, IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME, string.Empty, string.Empty, appPool);
                        IIS.SaveWebConfigFile(Machine.GetComputerName(), IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME);

                        // The site list is edited twice, once with true and once with false,
                        // renaming the legacy site entry to the default name with the default IIS
                        // port.
                        SiteInstance.EditSiteList(WebsiteConfig.LEGACY_WEBSITENAME, WebsiteConfig.DEFAULT_WEBSITENAME, IIS.IIS_PORT_NUMBER.ToString(), IIS.IIS_PORT_NUMBER.ToString(), true);
                        SiteInstance.EditSiteList(WebsiteConfig.LEGACY_WEBSITENAME, WebsiteConfig.DEFAULT_WEBSITENAME, IIS.IIS_PORT_NUMBER.ToString(), IIS.IIS_PORT_NUMBER.ToString(), false);
                    }

                    // True means web.config holds no usable database section, so the database list
                    // is loaded from elsewhere below.
                    bool fromDbXml = MigrateFromDbXml();
                    if(fromDbXml)
                    {
                        Logger.AppendToLogFile("Migrating From Db Xml", System.Diagnostics.TraceLevel.Info);
                        string dbXmlPath;

                        // A separate database XML file is preferred when present; its path comes
                        // back through the out argument.
                        if (Database.DoesDbXmlExist(out dbXmlPath))
                        {
                            Logger.AppendToLogFile("Loading from Db Xml", System.Diagnostics.TraceLevel.Info);
                            Database.LoadDatabasesConfigurationFromDbXml(dbXmlPath);
                        }
                        else
                        {
                            Logger.AppendToLogFile("Loading from web.config", System.Diagnostics.TraceLevel.Info);
                            // Without that file, the database settings stored in web.config are
                            // loaded instead.
                            DBConfig dbconfig = Database.GetDatabaseSettings();
                            Database.LoadDatabasesConfiguration(dbconfig);
                        }
                    }

                    // Site lists are created only when none exist, once with true and once with
                    // false. The IIS server type is used when IIS was found, and the other web
                    // server type otherwise.
                    if (!SiteInstance.DoesSiteListExist())
                    {
                        Logger.AppendToLogFile("Creating sites", System.Diagnostics.TraceLevel.Info);
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, true); 
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, false); 
                    }

                    // Marks the migration as done; IsMigrationToBriveTorRequired checks this
                    // setting first.
                    Registry.SaveSetting(Registry.RegistrySetting.URLRedirectPath, "true");
                }
            }
            catch(Exception e)
            {
                Logger.AppendToLogFile("Migration failed: " + e.Message, System.Diagnostics.TraceLevel.Info);
            }
        }
        /// <summary>
        /// Returns true when the site's web.config has no database section or the section lists no
        /// databases. Returns false when databases are listed, or when loading throws, in which
        /// case the exception is logged.
        /// </summary>
        bool MigrateFromDbXml()
        {
            Logger.AppendToLogFile("Entering MigrateFromDbXml", System.Diagnostics.TraceLevel.Info);
            try
            {
                string webConfigPath = Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory);
                var conf = WebConfig.LoadWebConfiguration(webConfigPath);
                // The web.config is read from the web site directory stored in the registry.
                LanroNiaDatabasesConfiguration sections = LanroNiaDatabasesConfiguration.LoadFromWebConfig(conf);

                if(sections == null)
                {
                    return true;
                }

                if(sections.Databases.Count == 0)
                {
                    return true;
                }
            }
            catch(Exception e)
            {
                Logger.Exception("MigrateFromDbXml", e);
            }

            // Reached both when databases are already listed and after a caught exception.
            Logger.AppendToLogFile("No need to migrate dbxml", System.Diagnostics.TraceLevel.Info);
            return false;
        }
        /// <summary>
        /// No preparation is needed, so this always reports success.
        /// </summary>
        public bool PreRun()
        {
            return true;
        }

        /// <summary>
        /// Take the event to a different thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="updateEvent"></param>
        private void UpdateConfigurationEvent(object sender, UpdateEventArgs updateEvent) 
            => _async.Post((e) => OnTaskProgressChanged((UpdateEventArgs)e), updateEvent);

        /// <summary>
        /// Starts the sub-doers on a background thread and returns at once. A second call while a
        /// run is active throws InvalidOperationException, and the outcome arrives later through
        /// UpdateEvent.
        /// </summary>
        public void Run() 
        {
            //
            // Initialize the async process
            //
            TaskWorkerDelegate worker = new TaskWorkerDelegate(TaskWorker);
            AsyncCallback taskCompletedCallback = new AsyncCallback(TaskCompletedCallback);
            // The lock makes the running check and the assignment of the task context one step, so
            // two concurrent calls cannot both start a run.
            lock (_sync)
            {
                if (_taskContext != null)
                {
                    throw new InvalidOperationException("The task is running and cannot be interrupted.");
                }

                // Captures the caller's synchronization context. UpdateConfigurationEvent posts
                // each sub-doer progress event through this object, and completion is posted
                // through it too, so handlers run on the thread that called Run.
                _async = AsyncOperationManager.CreateOperation(null);

                bool cancelled;
                CancelInfo context = new CancelInfo();
                // BeginInvoke queues TaskWorker on a pool thread and calls TaskCompletedCallback
                // when it ends. The out argument is not filled here; EndInvoke reads it back
                // later.
                worker.BeginInvoke(_async, context, out cancelled, taskCompletedCallback, _async);

                // Assigned inside the same lock the completion callback takes to clear it, so even
                // a worker that ends at once cannot clear the context before it is set.
                _taskContext = context;
            }
        }

        /// <summary>
        /// Runs on the worker thread after TaskWorker returns. It collects the result and hands
        /// completion back to the captured context.
        /// </summary>
        private void TaskCompletedCallback(IAsyncResult ar)
        {
            // The delegate is recovered from the async result because the callback receives no
            // other reference to it.
            TaskWorkerDelegate d = (TaskWorkerDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            AsyncOperation async = (AsyncOperation)ar.AsyncState;
            bool cancelled = false;
            Exception error = null;

            try
            {
                // EndInvoke returns the cancelled flag and rethrows any exception that escaped
                // TaskWorker; that exception is then reported as the completion error.
                d.EndInvoke(out cancelled, ar);
            }
            catch (Exception e)
            {
                error = e;
            }

            lock (_sync)
            {
                // Cleared before completion is posted, so a handler that reacts to completion can
                // call Run again without getting InvalidOperationException.
                _taskContext = null;
            }

            AsyncCompletedEventArgs arg = new AsyncCompletedEventArgs(error, cancelled, null);

            // PostOperationCompleted ends the async operation and runs OnTaskCompleted on the
            // context captured in Run.
            async.PostOperationCompleted(
                new SendOrPostCallback(e => OnTaskCompleted((AsyncCompletedEventArgs)e)), arg);
        }

        /// <summary>
        /// Cancel the task
        /// </summary>
        public void CancelAsync()
        {
            lock (_sync)
            {
                // Cancellation only sets a flag on the context. TaskWorker checks it before each
                // doer, so a doer that is already running finishes its step first; calling this
                // when nothing is running does nothing.
                if (_taskContext != null)
                {
                    _taskContext.Cancel();
                }
            }
        }

        /// <summary>Delegate for the long running process.</summary>
        private delegate void TaskWorkerDelegate(AsyncOperation async, CancelInfo asyncContext, out bool cancelled);

        /// <summary>
        /// Runs each doer in the path in order on the background thread and stops at the first one
        /// that ends in ERROR or throws. Exceptions caught here become State, Message and
        /// MessageDetails and are not rethrown.
        /// </summary>
        private void TaskWorker(AsyncOperation async, CancelInfo asyncContext, out bool cancelled)
        {
            //
            // Store the async op to our class level variable
            //
            _message = null;
            // The message field is cleared directly rather than through Message, so no fallback
            // lookup runs.
            cancelled = false;
            // Stores the async operation passed in, which is the one Run created, so forwarded
            // events can keep posting while the doers run.
            _async = async;

            //
            // Assume success
            //
            State = STATE.IN_PROGRESS;

            //
            // Run the configurator
            //
            foreach (IDataDoer doer in _dataDoerPath)
            {
                // Checked before each doer. A cancelled run returns without setting a final state,
                // so State stays IN_PROGRESS and the async field is not cleared.
                if (asyncContext.IsCancelling)
                {
                    cancelled = true;
                    return;
                }

                try
                {
                    doer.Run();
                    // A doer may report failure through its State without throwing. The loop stops
                    // there and leaves Message unset, so the getter falls back to the first doer
                    // message in the path.
                    if (doer.State == STATE.ERROR)
                    {
                        State = STATE.ERROR;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // For an ASMException the deepest inner exception supplies the details; for
                    // any other exception only the direct inner exception is used. Details are
                    // empty when there is no inner exception.
                    Exception innerMostException = e is ASMException? (e as ASMException).MostInner : e.InnerException;
                    doer.Message = e.Message;
                    doer.MessageDetails = innerMostException != null ? innerMostException.Message : string.Empty;

                    // Copies the failing doer's text up to this object, where the wizard reads it.
                    Message = doer.Message;
                    MessageDetails = doer.MessageDetails;

                    BriveTor.ASM.Common.Logger.AppendToLogFile(e.ToString(), System.Diagnostics.TraceLevel.Info);
                    State = STATE.ERROR;
                    break;
                }
            }

            // Only a run that met no error reaches FINISHED; an empty path also ends here with
            // FINISHED.
            if (State == STATE.IN_PROGRESS)
            {
                State = STATE.FINISHED;
            }

            _async = null;
        }

        /// <summary>
        /// Pass the progress back to our wizard controller
        /// </summary>
        /// <param name="e"></param>
        public void OnTaskProgressChanged(UpdateEventArgs e)
        {
            // Reached through UpdateConfigurationEvent on the captured context. It passes the
            // sub-doer's event arguments on unchanged, with this object as the sender.
            if (UpdateEvent != null)
            {
                UpdateEvent(this, e);
            }
        }

        /// <summary>
        /// Runs on the captured context. It turns an escaped worker exception into ERROR, builds
        /// the summary on success, reports it, and always signals the wizard controller's exit
        /// event.
        /// </summary>
        private void OnTaskCompleted(AsyncCompletedEventArgs e)
        {
            // With no subscriber there is nobody to report to, so it only signals the exit event
            // and skips the error and summary handling.
            if (UpdateEvent == null)
            {
                WizardControllerBase.exitEvent.Set();
                return;
            }

            // Only an exception that escaped TaskWorker arrives here; failures TaskWorker caught
            // itself have already set State and Message.
            if (e.Error != null)
            {
                State = STATE.ERROR;
                Message = e.Error.Message;
                MessageDetails = e.Error.InnerException == null ? string.Empty : e.Error.InnerException.Message;
            }

            // The summary is built only after a successful run; otherwise Summary keeps its
            // earlier value, which may be null.
            if (State == STATE.FINISHED)
            {
                Summary = GetSummary();
            }

            // A single final event carries the summary text. Handlers run synchronously, so they
            // finish before the exit event is set and the waiting controller resumes.
            UpdateEvent(this, new UpdateEventArgs(Summary));
            WizardControllerBase.exitEvent.Set();
        }

        /// <summary>
        /// Save the configuration details in the web server
        /// as well as in the databases configuration.
        /// </summary>
        public void CheckConfigurationIntegrity()
        {
            // Makes sure a web site and site lists exist after a wizard run, in three branches.
            // With IIS and no base URL, it creates the default site. With IIS and a base URL whose
            // site is missing, it recreates that site. Without IIS and without a base URL, it
            // writes a web.config for localhost on the AWS port. Errors are logged and swallowed.
            try
            {
                // Does nothing when no wizard option was chosen.
                if (_configData.Options.Option != CONFIG_WIZARD_OPTION.NONE)
                {
                    int port;
                    int sslPort;
                    bool bIISInstalled = IIS.IsIISInstalled(out port, out sslPort);
                    // Initialized from the registry directory before ReportsBaseUrl is read from
                    // the ServerConfiguration singleton below.
                    IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory));
                    string baseUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                    if (bIISInstalled)
                    {
                        //
                        // If Home.url = null && ! exist website, create it and default
                        //
                        if (baseUrl == null)
                        {
                            // Prefers the legacy site's application pool, then the default site's,
                            // so a pool left by an earlier installation is reused.
                            string appPool = IIS.GetApplicationPool(WebsiteConfig.LEGACY_WEBSITENAME);
                            if (string.IsNullOrEmpty(appPool))
                            {
                                appPool = IIS.GetApplicationPool(WebsiteConfig.DEFAULT_WEBSITENAME);
                            }

                            //
                            // The application pool identity will be used
                            //
                            string accountName = string.Empty;

                            // An account is chosen only when neither pool exists. It is the
                            // LocalSystem well-known SID translated to its local account name
                            // rather than a fixed string.
                            if (string.IsNullOrEmpty(appPool))
                            {
                                //
                                // No existing app pool that we can pick up from a previous installation
                                // Create a new one
                                //
                                accountName = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).ToString();
                            }

                            // When a pool was found, accountName stays empty and the site is
                            // created on that pool.
                            IIS.CreateIISWebSite(true, IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME, accountName, string.Empty, appPool);
                            IIS.SaveWebConfigFile(Machine.GetComputerName(), IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME);

                            // The identity is written only for a newly chosen account; a reused
                            // pool keeps its own identity.
                            if (string.IsNullOrEmpty(appPool))
                            {
                                //
                                // This can set the bin and services folder permissions
                                //
                                IIS.SetWebConfigIdentity(accountName, string.Empty, Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory));
                            }

                            // Reloads the server configuration from the site directory after
                            // web.config was saved.
                            IIS.InitServerConfig(IIS.WebsiteDirectory);

                            Logger.AppendToLogFile("Creating sites", System.Diagnostics.TraceLevel.Info);
                            // Site lists are created once with true and once with false from the
                            // current database list.
                            SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, true); 
                            SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, false); 
                        }
                        else if(baseUrl != null && !IIS.DoesWebsiteExist(Machine.GetComputerName(), IIS.GetVirtualDirFromBaseUrl(baseUrl)))
                        {
                            // This is happening when Home.url exist
                            // but the user does not have the underlying website
                            string appPool = IIS.GetApplicationPool(IIS.GetVirtualDirFromBaseUrl(baseUrl));

                            //
                            // The application pool identity will be used
                            //
                            string accountName = string.Empty;

                            // Same account rule as the first branch, but the pool is looked up for
                            // the virtual directory named in the base URL.
                            if (string.IsNullOrEmpty(appPool))
                            {
                                //
                                // No existing app pool that we can pick up from a previous installation
                                // Create a new one
                                //
                                accountName = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).ToString();
                            }

                            // The recreated site always takes the default name and IIS port, not
                            // the name from the base URL.
                            IIS.CreateIISWebSite(true, IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME, accountName, string.Empty, appPool);
                            IIS.SaveWebConfigFile(Machine.GetComputerName(), IIS.IIS_PORT_NUMBER.ToString(), WebsiteConfig.DEFAULT_WEBSITENAME);

                            if (string.IsNullOrEmpty(appPool))
                            {
                                //
                                // This can set the bin and services folder permissions
                                //
                                IIS.SetWebConfigIdentity(accountName, string.Empty, Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory));
                            }

                            IIS.InitServerConfig(IIS.WebsiteDirectory);

                            Logger.AppendToLogFile("Creating sites", System.Diagnostics.TraceLevel.Info);
                            SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, true); 
                            SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, false); 
                        }
                    }
                    else if(baseUrl == null)
                    {
                        // Without IIS and without a base URL, web.config is written for localhost
                        // on the AWS port with an empty site name.
                        IIS.SaveWebConfigFile("localhost", IIS.AWS_PORT_NUMBER.ToString(), string.Empty);
                        IIS.InitServerConfig(IIS.WebsiteDirectory);

                        Logger.AppendToLogFile("Creating sites", System.Diagnostics.TraceLevel.Info);
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, true); 
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, false); 
                    }

                    // Runs after every branch, including the case where none of them ran: site
                    // lists are created whenever none exist. If a branch above already created
                    // them, this step is skipped.
                    if (!SiteInstance.DoesSiteListExist())
                    {
                        Logger.AppendToLogFile("Creating sites", System.Diagnostics.TraceLevel.Info);
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, true); 
                        SiteInstance.CreateSite(Database.GetDatabases() , bIISInstalled ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor, false); 
                    }
                }
            }
            catch(Exception customEx)
            {
                Logger.AppendToLogFile(customEx.Message, System.Diagnostics.TraceLevel.Info);
                Logger.Exception("Error attempting to check configuration integrity:", customEx);
            }
        }
        /// <summary>
        /// Builds the completion text from the configuration values. The wording is chosen by
        /// Options.Context, then replaced for the DB_UPGRADE_LICENSE option, followed by any
        /// modules that were not licensed automatically and a timestamp header.
        /// </summary>
        string GetSummary()
        {
            string summary = string.Empty;
            // Fills in the web site URL, port and server type first when they are missing, so the
            // summaries below can print them.
            GetWebSiteData();
            // Switches on Context, while the replacement step below tests Option. These are
            // separate fields, so each check can match on its own.
            switch (_configData.Options.Context)
            {
                // A new install and a sub-master database share one summary: database,
                // authentication, web site, server type and, when set, the site name.
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_NT:
                case CONFIG_WIZARD_OPTION.SUB_MASTER_DATABASE:
                    {
                        //
                        // Site configuration
                        //
                        summary = "You have configured your site as follows:\r\n\n";
                        summary += string.Format("Database:   {0}:{1}" + "\r\n", _configData.Database.ServerInstance, _configData.Database.ASMDatabase);
                        summary += string.Format("Authentication:   {0} authentication" + "\r\n", _configData.Database.UseIntegratedSecurity ? "Windows" : "SQL Server");
                        summary += string.Format("Web site:   {0}" + "\r\n", _configData.Website.ServerURL);
                        summary += string.Format("Web server:   {0}" + "\r\n", _configData.Website.ServerType == WebsiteConfig.WebServerType.IIS ? "IIS" : "BriveTor web server");
                        if (!string.IsNullOrEmpty(_configData.Database.SiteInstanceName))
                        {
                            summary += string.Format("Site:   {0}" + "\r\n", _configData.Database.SiteInstanceName);
                        }

                        // Account details, including the generated password, are added only when a
                        // local service account was created and the Windows user name equals the
                        // default service account name.
                        if (_configData.Database.CreatingLocalServiceAccount && _configData.Database.WindowsUsername == IIS.DEFAULT_SERVICE_ACCT_USERNAME)
                        {
                            summary += string.Format("A local service account '{0}' was created." + "\r\n", _configData.Database.LocalAccountUsername);
                            summary += string.Format("The random password for this account is: {0}", _configData.Database.LocalAccountPassword);
                        }
                    }

                    break;

                // An upgraded database gets the resource-string message. Otherwise the text
                // describes the added database and the site clients can connect through,
                // preferring the database's site name over the configuration's site instance name.
                case CONFIG_WIZARD_OPTION.NEW_INSTALL_MULTIPLE_INSTANCE:
                    {
                        if (_configData.Database.IsUpgrade)
                        {
                            summary = string.Format(ZenraDex.Properties.Resources.SummaryDbUpgradeSuccessfully, _configData.Database.ASMDatabase);
                        }
                        else
                        {
                            summary = string.Format("You have successfully added the database {0}:{1}" + "\r\n", _configData.Database.ServerInstance, _configData.Database.ASMDatabase);
                            summary += string.Format("with {0} authentication" + "\r\n", _configData.Database.UseIntegratedSecurity ? "Windows" : "SQL Server");
                            summary += string.Format("for the web site {0} ", _configData.Website.ServerURL);
                            summary += string.Format("using {0}." + "\r\n\n", _configData.Website.ServerType == WebsiteConfig.WebServerType.IIS ? "IIS" : "BriveTor web server");

                            if (_configData.Database.CreatingLocalServiceAccount && _configData.Database.WindowsUsername == IIS.DEFAULT_SERVICE_ACCT_USERNAME)
                            {
                                summary += string.Format("A local service account '{0}' was created." + "\r\n", _configData.Database.LocalAccountUsername);
                                summary += string.Format("The random password for this account is: {0}" + "\r\n", _configData.Database.LocalAccountPassword);
                            }

                            if (!string.IsNullOrEmpty(_configData.Database.SiteInstanceName))
                            {
                                summary += string.Format("You can connect to this database through the site {0}." + "\r\n", _configData.Database.SiteInstanceName);
                            }
                            else if (!string.IsNullOrEmpty(_configData.SiteInstance.SiteInstanceName))
                            {
                                summary += string.Format("You can connect to this database through the site {0}." + "\r\n", _configData.SiteInstance.SiteInstanceName);
                            }

                            summary += "\r\n\nYou will need to configure clients to use this database.\r\n";
                        }
                    }

                    break;

                // The upgrade message, plus the client note when a migration ran in the
                // constructor.
                case CONFIG_WIZARD_OPTION.DB_UPGRADE_LICENSE:
                    {
                        summary = string.Format(ZenraDex.Properties.Resources.SummaryDbUpgradeSuccessfully, _configData.Database.ASMDatabase);
                        if (_isMigrationRequired)
                        {
                            summary += "\r\n\nYou will need to configure clients to use the 'BriveTor' site.\r\n";
                        }

                        if (_configData.Database.CreatingLocalServiceAccount && _configData.Database.WindowsUsername == IIS.DEFAULT_SERVICE_ACCT_USERNAME)
                        {
                            summary += string.Format("A local service account '{0}' was created." + "\r\n", _configData.Database.LocalAccountUsername);
                            summary += string.Format("The random password for this account is: {0}", _configData.Database.LocalAccountPassword);
                        }
                    }   

                    break;

                // Editing reports only the database name.
                case CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION:
                    {
                        //
                        // Edit: everything
                        //
                        summary = string.Format("{0} configured correctly", _configData.Database.ASMDatabase);
                    }

                    break;

                // Reports the new site name and port taken from the website configuration.
                case CONFIG_WIZARD_OPTION.EDIT_WEBSITE:
                    {
                        //
                        // Edit web server
                        //
                        summary = string.Format("Your web site has been changed to {0} with port number {1}.", _configData.Website.WebsiteName, _configData.Website.WebsitePort);
                        summary += string.Format("\r\n\nYou will need to configure clients to use this web site.\r\n");
                        if (_configData.Database.CreatingLocalServiceAccount && _configData.Database.WindowsUsername == IIS.DEFAULT_SERVICE_ACCT_USERNAME)
                        {
                            summary += string.Format("A local service account '{0}' was created." + "\r\n", _configData.Database.LocalAccountUsername);
                            summary += string.Format("The random password for this account is: {0}", _configData.Database.LocalAccountPassword);
                        }
                    }

                    break;

                // Same wording as the multiple-instance case, but most line breaks use
                // Environment.NewLine instead of a fixed carriage return and line feed.
                case CONFIG_WIZARD_OPTION.ADD_EXISTING_MASTER:
                    {
                        //
                        // Adding the database only
                        //
                        summary = string.Format("You have successfully added the database {0}:{1}" + Environment.NewLine, _configData.Database.ServerInstance, _configData.Database.ASMDatabase);
                        summary += string.Format("with {0} authentication" + Environment.NewLine, _configData.Database.UseIntegratedSecurity ? "Windows" : "SQL Server");
                        summary += string.Format("for the web site {0} ", _configData.Website.ServerURL);
                        summary += string.Format("using {0}." + "\r\n\n", _configData.Website.ServerType == WebsiteConfig.WebServerType.IIS ? "IIS" : "BriveTor web server");
                        if (!string.IsNullOrEmpty(_configData.Database.SiteInstanceName))
                        {
                            summary += string.Format("You can connect to this database through the site {0}." + Environment.NewLine, _configData.Database.SiteInstanceName);
                        }
                        else if (!string.IsNullOrEmpty(_configData.SiteInstance.SiteInstanceName))
                        {
                            summary += string.Format("You can connect to this database through the site {0}." + Environment.NewLine, _configData.SiteInstance.SiteInstanceName);
                        }

                        summary += string.Format("\r\n\nYou will need to configure clients to use this database." + Environment.NewLine);
                    }
                    
                    break;

                // Any other context leaves the summary empty, so only the license note and the
                // header can follow.
                default:
                    break;
            }

            // For the DB_UPGRADE_LICENSE option the summary is rebuilt from scratch, dropping any
            // text the switch produced, including the service-account lines.
            if (_configData.Options.Option == CONFIG_WIZARD_OPTION.DB_UPGRADE_LICENSE)
            {
                summary = string.Format(ZenraDex.Properties.Resources.SummaryDbUpgradeSuccessfully, _configData.Database.ASMDatabase);
                if (_isMigrationRequired)
                {
                    summary += "\r\n\nYou will need to configure clients to use the 'BriveTor' site.\r\n";
                }
            }

            //
            // License part
            //
            if (_licenseDoer != null && _licenseDoer.EntitlementsNotAutoLicensed != null && _licenseDoer.EntitlementsNotAutoLicensed.Any())
            {
                // The note is appended only when the license doer lists at least one module it
                // could not license automatically.
                summary += Environment.NewLine;
                summary += Environment.NewLine;
                summary += "BriveTor did not automatically unlock applications for the following modules because there are not enough licenses to cover them all. You will need to go into the Manage Licenses screen to unlock any required applications manually.";
                summary += Environment.NewLine;
                // The separator puts a tab after each line break, so entries A, B and C come out
                // as A, then a tab and B, then a tab and C, each on its own line; the first entry
                // has no tab.
                summary += string.Join(Environment.NewLine + "\t", _licenseDoer.EntitlementsNotAutoLicensed.ToArray());
            }

            // Format index 2 is the newline, so the result is a line break, four dashes, another
            // line break, then the local time as day/month/year hours:minutes:seconds, a colon and
            // the summary.
            return string.Format("{2}----{2}{0:dd/MM/yyyy HH:mm:ss}: {1}", DateTime.Now, summary, Environment.NewLine);
        }
        /// <summary>
        /// Fills ServerURL, WebsitePort and ServerType from the configured reports base URL, but
        /// only when ServerURL is empty. Failures are logged and leave the values as they were.
        /// </summary>
        void GetWebSiteData()
        {
            try
            {
                if (string.IsNullOrEmpty(_configData.Website.ServerURL))
                {
                    IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.WebsiteDirectory));
                    string homeUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                    // An empty base URL leaves all three values unchanged.
                    if (!string.IsNullOrEmpty(homeUrl))
                    {
                        _configData.Website.ServerURL = homeUrl;
                        int port;
                        // A port that does not parse leaves the port at zero, since TryParse sets
                        // its out value to zero on failure.
                        int.TryParse(IIS.GetPortFromBaseUrl(homeUrl), out port);
                        _configData.Website.WebsitePort = port;
                        _configData.Website.ServerType = IIS.GetServerTypeFromBaseUrl(homeUrl);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.AppendToLogFile("GetWebSiteData failed with error: " + e.Message, System.Diagnostics.TraceLevel.Info);
            }
        }

        /// <summary>
        /// Returns the first non-empty message in path order, or an empty string when no doer has
        /// one; the Message getter uses this as its fallback.
        /// </summary>
        string GetLastError()
        {
            string errorMsg = string.Empty;
            
            foreach (IDataDoer doer in _dataDoerPath)
            {
                if (!string.IsNullOrEmpty(doer.Message))
                {
                    errorMsg = doer.Message;
                    break;
                }
            }

            return errorMsg;
        }

        /// <summary>
        /// Builds a progress sentence from the doer type and the state; a doer of any other type
        /// gets an empty label.
        /// </summary>
        string GetUpdateDetails(IDataDoer doer, STATE state)
        {
            string details = string.Empty;

            if (doer is DatabaseDataDoer)
            {
                details = "Database creation";
            }
            else if (doer is WebsiteDataDoer)
            {
                details = "Web site generation";
            }
            else if (doer is LicenseDataDoer)
            {
                details = "License activation";
            }

            // The state name is lowercased and its underscores become spaces, so a database doer
            // in IN_PROGRESS yields "Task Database creation is in progress."
            string progressDetails = state.ToString().ToLower().Replace("_", " ");
            return string.Format("Task {0} is {1}.", details, progressDetails);
        }

        /// <summary>
        /// Always returns true and reads nothing from the collection.
        /// </summary>
        public bool PopulateConfigurationData(System.Collections.Specialized.NameValueCollection col)
        {
            return true;
        }

        /// <summary>
        /// Returns the first page option whose PageName equals pageName by ordinal comparison, or
        /// null when none matches.
        /// </summary>
        public PageOption GetPageOption(string pageName)
        {
            PageOption pageOption = null;
            foreach (PageOption item in _configData.PageOptions)
            {
                if (item.PageName == pageName)
                {
                    pageOption = item;
                    break;
                }
            }

            return pageOption;
        }

        /// <summary>
        /// Appends without checking for an existing entry for the same page, so GetPageOption
        /// returns the earliest one.
        /// </summary>
        public void AddPageOption(PageOption option)
        {
            _configData.PageOptions.Add(option);
        }

        /// <summary>
        /// Keeps the first removeFrom options and drops the rest. It returns early for a negative
        /// index or for a null or empty list.
        /// </summary>
        public void ResetPageOptions(int removeFrom)
        {
            if (removeFrom < 0 || _configData.PageOptions == null || _configData.PageOptions.Count == 0)
            {
                return;
            }

            // For 5 options and removeFrom 2, this removes 3 entries and keeps indices 0 and 1. A
            // removeFrom at or beyond the count gives zero or less, and nothing is removed.
            int count = (_configData.PageOptions.Count - removeFrom);
            if (count > 0)
            {
                _configData.PageOptions.RemoveRange(removeFrom, count);
            }
        }

    }//ConfigurationDataDoer
}
