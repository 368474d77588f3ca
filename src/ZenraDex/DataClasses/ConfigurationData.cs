/*
 * Bundles the configuration objects and flags that the rest of the program reads and fills in as
 * one shared object. Each object-valued property starts as a new empty instance, so first reads
 * need no null check, but the setters accept any value, including null. The boolean flags start
 * false. Nothing here validates, copies or derives values; every holder of the reference sees the
 * same state.
 */
namespace ZenraDex.DataClasses
{
    using System.Collections.Generic;
    using BriveTor.ASM.Common;

    public sealed class ConfigurationData
    {
        private ConfigOptions _options;
        private DatabaseConfig _database;
        private LicenseConfig _license;
        private WebsiteConfig _website;
        private SiteInstance _siteInstance;
        private List<PageOption> _pageOptions;
        private bool isUpgrade;
        private bool isExistentInstallation;
        private bool isClientInstallation;
        private bool areSystemCheckErrors;

        public ConfigOptions Options
        {
            get { return this._options; }
            set { this._options = value; }
        }

        public DatabaseConfig Database
        {
            get { return this._database; }
            set { this._database = value; }
        }

        public LicenseConfig License
        {
            get { return this._license; }
            set { this._license = value; }
        }

        public WebsiteConfig Website
        {
            get { return this._website; }
            set { this._website = value; }
        }

        public SiteInstance SiteInstance
        {
            get { return this._siteInstance; }
            set { this._siteInstance = value; }
        }

        /// <summary>
        /// The list is returned by reference, so callers that add page options change this
        /// instance's list directly.
        /// </summary>
        public List<PageOption> PageOptions
        {
            get { return this._pageOptions; }
            set { this._pageOptions = value; }
        }

        public bool IsUpgrade
        {
            get { return isUpgrade; }
            set { isUpgrade = value; }
        }

        public bool IsExistentInstallation
        {
            get { return isExistentInstallation; }
            set { isExistentInstallation = value; }
        }

        public bool IsClientInstallation
        {
            get { return isClientInstallation; }
            set { isClientInstallation = value; }
        }

        /// <summary>
        /// A stored flag only; nothing here computes it from check results.
        /// </summary>
        public bool AreSystemCheckErrors
        {
            get { return areSystemCheckErrors; }
            set { areSystemCheckErrors = value; }
        }

        /// <summary>
        /// Each instance gets its own new sub-objects, so two ConfigurationData objects share none
        /// of them unless a setter assigns the same one to both.
        /// </summary>
        public ConfigurationData()
        {
            _options = new ConfigOptions();
            _database = new DatabaseConfig();
            _license = new LicenseConfig();
            _website = new WebsiteConfig();
            _siteInstance = new SiteInstance();
            _pageOptions = new List<PageOption>();
        }
    }
}
