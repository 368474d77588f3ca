/*
 * Represents an SMS_DeploymentType together with the content found for it. The constructor caches
 * the CI id, model name and display name as strings. ContentQueryString uses the CI id to find
 * SMS_Content rows whose ContentUniqueID matches the type's ContentID, and those results belong in
 * the Contents list this object owns. ConfigutaionItemPath builds a WMI object path to the
 * matching configuration item, whose wrapper callers store in ConfigurationItem.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlDeploymentType : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "ApplicabilityCondition",
            "AppModelName",
            "CategoryInstance_UniqueIDs[]",
            "CI_ID",
            "CI_UniqueID",
            "CIType_ID",
            "CIVersion",
            "ContentId",
            "CreatedBy",
            "DateCreated",
            "DateLastModified",
            "Dependencies",
            "EffectiveDate",
            "EnforcementSuccess",
            "EULAAccepted",
            "EULAExists",
            "EULASignoffDate",
            "EULASignoffUser",
            "ExecutionContext",
            "IsBundle",
            "IsDigest",
            "IsEnabled",
            "IsExpired",
            "IsHidden",
            "IsLatest",
            "IsQuarantined",
            "IsSuperseded",
            "IsUserDefined",
            "LastModifiedBy",
            "LocalizedCategoryInstanceNames[]",
            "LocalizedDescription",
            "LocalizedDisplayName",
            "LocalizedInformativeURL",
            "LocalizedPropertyLocaleID",
            "ModelName",
            "ModelID",
            "NumberOfDependedDTs",
            "NumberOfDependentDTs",
            "PermittedUses",
            "PlatformCategoryInstance_UniqueIDs[]",
            "PlatformType",
            "PriorityInLatestApp",
            "SDMPackageLocalizedData[]",
            "SDMPackageVersion",
            "SDMPackageXML",
            "SecuredScopeNames[]",
            "SedoObjectVersion",
            "SourceSite",
            "Technology"
        };
        #region Properties
        List<WqlContent> _contents = new List<WqlContent>();
        private string _cI_ID = "";
        private string _modelName = "";
        private string _localizedDisplayName = "";


        #endregion

        #region Constructor
        public WqlDeploymentType(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            // CI_ID is kept as its ToString text, so the query and the path below insert it
            // verbatim.
            _cI_ID = this["CI_ID"].ToString();
            _modelName = this["ModelName"].ToString();
            _localizedDisplayName = this["LocalizedDisplayName"].ToString();
        }
        #endregion

        #region Queries
        internal string ContentQueryString
        {
            get
            {
                // The id is inserted unquoted, so it must be numeric text for the WHERE
                // comparison; the doubled braces leave a literal {AND} token.
                return string.Format("SELECT c.ContentID, c.ContentSource FROM SMS_Content c INNER JOIN SMS_DeploymentType AS dt ON dt.ContentID = c.ContentUniqueID WHERE dt.CI_ID = {0} {{AND}} ORDER BY c.ContentID", CI_ID);
            }
        }
        internal string ConfigutaionItemPath
        {
            get
            {
                // Builds a key-based WMI object path; for example, CI id 16777530 gives
                // SMS_ConfigurationItem.CI_ID=16777530.
                return string.Format("SMS_ConfigurationItem.CI_ID={0}", CI_ID);
            }
        }
        #endregion

        #region Internal Properties
        internal List<WqlContent> Contents { get { return _contents; } }
        internal WqlConfigurationItem ConfigurationItem { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Unlike the other ProgramID properties, this returns the model name alone, with no
        /// colon-joined parts.
        /// </summary>
        public string ProgramID { get{ return ModelName; } }
        public string CI_ID { get { return _cI_ID; } }
        public string ModelName { get { return _modelName; } }
        public string LocalizedDisplayName { get { return _localizedDisplayName; } }
        #endregion
    }
}
