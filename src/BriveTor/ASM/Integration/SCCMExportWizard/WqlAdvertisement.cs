/*
 * Wraps one SMS_Advertisement WMI result as a typed object. The base class receives the
 * SWbemObject, and the constructor reads the advertisement, collection, package and program
 * identifiers through the base indexer into fields that read-only properties expose. These are the
 * same four properties that WqlCollection.AdvertismentQueryString selects.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlAdvertisement : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "ActionInProgress",
            "AdvertFlags",
            "AdvertisementID",
            "AdvertisementName",
            "AssignedSchedule[]",
            "AssignedScheduleEnabled",
            "AssignedScheduleIsGMT",
            "AssignmentID",
            "CollectionID",
            "Comment",
            "DeviceFlags",
            "ExpirationTime",
            "ExpirationTimeEnabled",
            "ExpirationTimeIsGMT",
            "HierarchyPath",
            "IncludeSubCollection",
            "ISVData[]",
            "ISVDataSize",
            "MandatoryCountdown",
            "PackageID",
            "PresentTime",
            "PresentTimeEnabled",
            "PresentTimeIsGMT",
            "Priority",
            "ProgramName",
            "RemoteClientFlags",
            "SourceSite",
            "TimeFlags"
        };
        #region Properties

        private string _advertisementID = "";
        private string _collectionID = "";
        private string _packageID = "";
        private string _programName = "";

        #endregion

        #region Constructors

        public WqlAdvertisement(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            // Each ToString result is stored once, so the getters below return the values read at
            // construction.
            _advertisementID = this["AdvertisementID"].ToString();
            _collectionID = this["CollectionID"].ToString();
            _packageID = this["PackageID"].ToString();
            _programName = this["ProgramName"].ToString();
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Unlike the other getters, this reads the indexer on every call instead of the cached
        /// fields, and joins package and program with a colon; for example, package ABC00012 and
        /// program Install give ABC00012:Install.
        /// </summary>
        public string ProgramID { get { return string.Format("{0}:{1}", this["PackageID"].ToString(), this["ProgramName"].ToString()); } }
        public string AdvertisementID { get { return _advertisementID; } }
        public string CollectionID { get { return _collectionID; } }
        public string PackageID { get { return _packageID; } }
        public string ProgramName { get { return _programName; } }
        #endregion
    }
}
