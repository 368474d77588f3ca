/*
 * Represents one SMS_Application configuration item, built either from a WMI result or from plain
 * values the caller supplies. The WMI constructor caches the id, names, vendor, version, two
 * timestamp strings and the source site, then marks the item New and selected. The value
 * constructor chains through it with null so none of that runs, then fills the same fields and
 * writes dates in the same text shape. The query properties embed CI_ID to fetch related
 * collections, deployment summaries and deployment types, and the dictionaries and lists this
 * object owns hold the results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlApplication : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "ApplicabilityCondition",
            "CategoryInstance_UniqueIDs",
            "CI_ID",
            "CI_UniqueID",
            "CIType_ID",
            "CIVersion",
            "CreatedBy",
            "DateCreated",
            "DateLastModified",
            "EffectiveDate",
            "EULAAccepted",
            "EULAExists",
            "EULASignoffDate",
            "EULASignoffUser",
            "ExecutionContext",
            "HasContent",
            "IsBundle",
            "IsDeployable",
            "IsDeployed",
            "IsDigest",
            "IsEnabled",
            "IsExpired",
            "IsHidden",
            "IsLatest",
            "IsQuarantined",
            "IsSuperseded",
            "IsSuperseding",
            "IsUserDefined",
            "LastModifiedBy",
            "LocalizedCategoryInstanceNames",
            "LocalizedDescription",
            "LocalizedDisplayName",
            "LocalizedInformativeURL",
            "LocalizedPropertyLocaleID",
            "LogonRequirement",
            "Manufacturer",
            "ModelName",
            "ModelID",
            "NumberOfDependentDTs",
            "NumberOfDependentTS",
            "NumberOfDeployments",
            "NumberOfDeploymentTypes",
            "NumberOfDevicesWithApp",
            "NumberOfDevicesWithFailure",
            "NumberOfUsersWithApp",
            "NumberOfUsersWithFailure",
            "NumberOfUsersWithRequest",
            "PermittedUses",
            "PlatformCategoryInstance_UniqueIDs",
            "PlatformType",
            "SDMPackageLocalizedData",
            "SDMPackageVersion",
            "SDMPackageXML",
            "SecuredScopeNames",
            "SedoObjectVersion",
            "SoftwareVersion",
            "SourceCIVersion",
            "SourceModelName",
            "SourceSite",
            "SummarizationTime"
        };
        #region Properties
        /// <summary>
        /// The internal getters hand out these same instances, so callers add to them in place
        /// rather than replacing them.
        /// </summary>
        private Dictionary<string, WqlCollection> _ApplicationCollections = new Dictionary<string, WqlCollection>();
        private Dictionary<string, WqlUser> _applicationUsers = new Dictionary<string, WqlUser>();
        private Dictionary<string, WqlSystem> _ApplicationSystems = new Dictionary<string, WqlSystem>();
        private List<WqlDeploymentSummary> _deploymentSummaries = new List<WqlDeploymentSummary>();
        private List<WqlDeploymentType> _deploymentTypes = new List<WqlDeploymentType>();
        /// <summary>
        /// Stays 0 when the value constructor is used, because that path never reads CI_ID.
        /// </summary>
        private int? _cI_ID = 0;
        private string _modelName = "";
        private string _localizedDisplayName = "";
        private string _manufacturer = "";
        private string _softwareVersion = "";
        private string _dateCreated = "";
        private string _dateLastModified = "";
        private string _sourceSite = "";
        #endregion


        #region Constructors

        internal WqlApplication(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            if (obj != null)
            {
                // Unboxing to int? needs the boxed value to be an int or null; any other numeric
                // type throws InvalidCastException.
                _cI_ID = (int?)this["CI_ID"];
                _modelName = this["ModelName"].ToString();
                _localizedDisplayName = this["LocalizedDisplayName"].ToString();
                _manufacturer = this["Manufacturer"].ToString();
                _softwareVersion = this["SoftwareVersion"].ToString();
                _dateCreated = this["DateCreated"].ToString();
                _dateLastModified = this["DateLastModified"].ToString();
                _sourceSite = this["SourceSite"].ToString();

                // Only objects read from WMI are marked New and selected; the value constructor
                // skips this block, so Status keeps its default and Selected stays false.
                Status = EntityStatus.New;
                Selected = true;
            }
        }

        /// <summary>
        /// this(null) runs the WMI constructor with no object, so the base receives null and the
        /// guarded block is skipped; the fields are then set from the arguments.
        /// </summary>
        internal WqlApplication(string modelName, string name, string manufacturer, string version, DateTime? created, DateTime? modified)
            : this(null)
        {
            _modelName = modelName;
            _localizedDisplayName = name;
            _manufacturer = manufacturer;
            _softwareVersion = version;
            if (created.HasValue)
            {
                // In this format string yyyyMMddHHmmss are date specifiers, while the dot, zeros
                // and plus sign are copied literally. The result is 14 digits followed by
                // .000000+000, which CreatedDateTime parses back. The offset is always written as
                // +000, whatever the value's Kind.
                _dateCreated = created.Value.ToString("yyyyMMddHHmmss.000000+000");
            }

            if (modified.HasValue)
            {
                _dateLastModified = modified.Value.ToString("yyyyMMddHHmmss.000000+000");
            }
        }

        #endregion

        #region Public Properties

        public bool Selected { get; set; }
        public string Name { get { return _localizedDisplayName; } }
        public string Manufacturer { get { return _manufacturer; } }
        public string Version { get { return _softwareVersion; } }

        internal DateTime? CreatedDateTime
        {
            get
            {
                // The initial value never escapes: TryParseExact always overwrites its out
                // argument, and on failure the getter returns null.
                DateTime dateTime = DateTime.Now;
                // Only the 14 digits before the dot are parsed, so fractional seconds and the
                // offset suffix are dropped. Text without a dot yields null, and the null provider
                // means the current culture is used.
                int dotIndex = _dateCreated.IndexOf(".");
                if (dotIndex >= 0 && DateTime.TryParseExact(_dateCreated.Substring(0, dotIndex), "yyyyMMddHHmmss", null, DateTimeStyles.None, out dateTime))
                    return dateTime;

                return null;
            }
        }
        public DateTime? Created
        {
            get
            {
                // Drops the time of day; a stamp parsed as 14:30:05 comes back as midnight of that
                // same day.
                var dateTime = CreatedDateTime;
                if (dateTime.HasValue)
                    return dateTime.Value.Date;
                return null;
            }
        }

        internal DateTime? ModifiedDateTime
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                // Parses the last-modified text the same way CreatedDateTime parses the creation
                // text.
                int dotIndex = _dateLastModified.IndexOf(".");
                if (dotIndex >= 0 && DateTime.TryParseExact(_dateLastModified.Substring(0, dotIndex), "yyyyMMddHHmmss", null, DateTimeStyles.None, out dateTime))
                    return dateTime;

                return null;
            }
        }
        public DateTime? Modified
        {
            get
            {
                var dateTime = ModifiedDateTime;
                if (dateTime.HasValue)
                    return dateTime.Value.Date;
                return null;
            }
        }

        public EntityStatus Status { get; internal set; }

        internal LoadStatus LoadStatus { get; set; }
        internal string ContentSource { get; set; }

        #endregion


        #region Internal Properties 

        /// <summary>
        /// Reading Value requires a non-null id. The value constructor leaves it at 0, so objects
        /// built that way embed 0 in the query strings below.
        /// </summary>
        internal int CI_ID { get { return _cI_ID.Value; } }
        internal string ModelName { get { return _modelName; } }
        internal string SourceSite { get { return _sourceSite; } }
        /// <summary>
        /// Joins id and display name with a colon; for example, id 16777220 and name Editor give
        /// 16777220:Editor.
        /// </summary>
        internal string ProgramID { get { return string.Format("{0}:{1}", _cI_ID, _localizedDisplayName); } }

        #endregion

        #region Queries

        /// <summary>
        /// Even with no arguments, string.Format turns the doubled braces into a literal {AND}
        /// token, so the text keeps that placeholder. The WHERE clause restricts rows to CIType_ID
        /// 10 that are flagged IsLatest.
        /// </summary>
        public static string QueryString = string.Format("SELECT CI_ID, ModelName, LocalizedDisplayName, Manufacturer, SoftwareVersion, DateCreated, DateLastModified, SourceSite FROM SMS_Application WHERE CIType_ID = 10 AND IsLatest = 1 {{AND}} ORDER BY CI_ID");
        /// <summary>
        /// Counts every SMS_Application row, without the type and latest filters that QueryString
        /// applies.
        /// </summary>
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_Application";
        internal string CollectionQueryString
        {
            get
            {
                // Reaches collections through deployment summaries that share the application's
                // ModelName. The id is inserted unquoted as a number, and the doubled braces leave
                // a literal {AND} token before ORDER BY.
                return string.Format("SELECT col.CollectionID, col.Name, col.LastChangeTime, col.LastRefreshTime FROM SMS_Application AS App INNER JOIN SMS_DeploymentSummary AS Dep ON App.ModelName = Dep.modelName INNER JOIN SMS_Collection AS col ON Dep.CollectionID = col.CollectionID WHERE App.CI_ID = {0} {{AND}} ORDER BY col.CollectionID", CI_ID);
            }
        }

        internal string DeploymentSummaryQueryString
        {
            get
            {
                return string.Format("SELECT DeploymentID, CI_ID, CollectionID, SoftwareName FROM SMS_DeploymentSummary WHERE CI_ID = {0} {{AND}} ORDER BY DeploymentID", CI_ID);
            }
        }

        internal string DeploymentTypeQueryString
        {
            get
            {
                // Walks from the application through its CI relation and content link to the
                // content, then to deployment types whose ContentID equals the content's unique
                // id, keeping only rows flagged latest.
                return string.Format("SELECT dt.CI_ID, dt.ModelName, dt.LocalizedDisplayName FROM SMS_Application app INNER JOIN SMS_CIRelation rel ON app.CI_ID = rel.FromCIID INNER JOIN SMS_CIToContent cic ON rel.ToCIID = cic.CI_ID  INNER JOIN SMS_Content c ON cic.ContentID = c.ContentID INNER JOIN SMS_DeploymentType AS dt ON dt.ContentID = c.ContentUniqueID WHERE app.CI_ID = {0} AND IsLatest = 'True' {{AND}} ORDER BY dt.cI_ID", CI_ID);
            }
        }

        internal Dictionary<string, WqlCollection> Collections { get { return _ApplicationCollections; } }
        internal Dictionary<string, WqlUser> ApplicationUsers { get { return _applicationUsers; } }
        internal Dictionary<string, WqlSystem> ApplicationSystems { get { return _ApplicationSystems; } }
        internal List<WqlDeploymentSummary> DeploymentSummaries { get { return _deploymentSummaries; } }
        internal List<WqlDeploymentType> DeploymentTypes { get { return _deploymentTypes; } }

        #endregion
    }

}
