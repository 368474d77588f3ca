/*
 * Wraps one SMS_DeploymentSummary row, caching the deployment id, CI id, collection id and
 * software name, which are the four columns WqlApplication.DeploymentSummaryQueryString selects.
 * It also carries a Selected flag.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlDeploymentSummary : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "AssignmentID",
            "CI_ID",
            "CollectionID",
            "CollectionName",
            "CreationTime",
            "DeploymentID",
            "DeploymentIntent",
            "DeploymentTime",
            "DesiredConfigType",
            "EnforcementDeadline",
            "FeatureType",
            "ModelName",
            "ModificationTime",
            "NumberErrors",
            "NumberInProgress",
            "NumberOther",
            "NumberSuccess",
            "NumberTargeted",
            "NumberUnknown",
            "ObjectTypeID",
            "PackageID",
            "PolicyModelID",
            "ProgramName",
            "SoftwareName",
            "SummarizationTime",
            "SummaryType"
        };
        #region Properties

        private string _deploymentID = "";
        private string _cI_ID = "";
        private string _collectionID = "";
        private string _softwareName = "";

        #endregion


        #region Constructors

        public WqlDeploymentSummary(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            // All four values are stored as ToString text, including the numeric CI_ID.
            _deploymentID = this["DeploymentID"].ToString();
            _cI_ID = this["CI_ID"].ToString();
            _collectionID = this["CollectionID"].ToString();
            _softwareName = this["SoftwareName"].ToString();
        }

        #endregion

        #region Public Properties
        internal bool Selected { get; set; }
        /// <summary>
        /// Joins CI id and software name with a colon, the same shape WqlApplication.ProgramID
        /// uses; for example, 16777220 and Editor give 16777220:Editor.
        /// </summary>
        public string ProgramID { get { return string.Format("{0}:{1}", CI_ID, SoftwareName); } }
        public string DeploymentID { get { return _deploymentID; } }
        public string CI_ID { get { return _cI_ID; } }
        public string CollectionID { get { return _collectionID; } }
        public string SoftwareName { get { return _softwareName; } }
        #endregion
    }
}
