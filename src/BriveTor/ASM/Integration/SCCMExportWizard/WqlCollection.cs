/*
 * Represents an SMS_Collection, or a placeholder collection built from a name alone, together with
 * the users, systems, advertisements and child collections loaded for it. The WMI constructor
 * always creates the four member dictionaries before it reads the id, name and two timestamps. The
 * name-only constructor chains to it with null, so the dictionaries exist in both cases. Instance
 * query strings embed the escaped CollectionID in quoted WQL literals to fetch sub-collections,
 * systems, unknown systems, users and advertisements, and each leaves a literal {AND} token in the
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlCollection : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "CollectionID",
            "CollectionRules",
            "Comment",
            "CurrentStatus",
            "LastChangeTime",
            "LastRefreshTime",
            "MemberClassName",
            "Name",
            "OwnedByThisSite",
            "RefreshSchedule",
            "RefreshType",
            "ReplicateToSubSites"
        };
        #region Properties
        private bool _isADCollection;
        private string _collectionID = "";
        private string _name = "";
        private DateTime? _lastChangeTime = null;
        private DateTime? _lastRefreshTime = null;

        /// <summary>
        /// Users and systems are keyed by resource id, while advertisements and child collections
        /// are keyed by their string ids. The setters are private, so the instances created in the
        /// constructor are the ones callers fill.
        /// </summary>
        public Dictionary<int?, WqlUser> Users { get; private set; }
        public Dictionary<int?, WqlSystem> Systems { get; private set; }
        public Dictionary<string, WqlAdvertisement> Advertisements { get; private set; }
        public Dictionary<string, WqlCollection> Collections { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Both the id and the name take the given name, and no timestamps are set, so
        /// LastChangeTime and LastRefreshTime stay null.
        /// </summary>
        public WqlCollection(string name, bool isADCollection, bool selected)
            : this(null)
        {
            _collectionID = name;
            _name = name;
            _isADCollection = isADCollection;
            Selected = selected;
        }

        public WqlCollection(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            // These are created before the null check so that the name-only constructor, which
            // passes null, still gets usable dictionaries.
            Collections = new Dictionary<string, WqlCollection>();
            Users = new Dictionary<int?, WqlUser>();
            Systems = new Dictionary<int?, WqlSystem>();
            Advertisements = new Dictionary<string, WqlAdvertisement>();
            if (obj != null)
            {
                _collectionID = this["CollectionID"].ToString();
                _name = this["Name"].ToString();
                // Timestamps that lack a dot or fail to parse become null rather than stopping
                // construction.
                _lastRefreshTime = StringToDateTime(this["LastRefreshTime"].ToString());
                _lastChangeTime = StringToDateTime(this["LastChangeTime"].ToString());
            }
        }
        #endregion


        #region Public Properties
        public EntityStatus EntityStatus { get; set; }
        public LoadStatus LoadStatus { get; set; }

        #endregion

        #region Internal Properties
        internal bool Selected { get; set; }
        #endregion


        #region Querys
        public static string QueryString = "SELECT CollectionID, Name, LastChangeTime, LastRefreshTime FROM SMS_Collection";
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_Collection";

        public string SubCollectionQueryString
        {
            get
            {
                // Child collections are found through SMS_CollectToSubCollect rows whose
                // ParentCollectionID is this collection.
                return string.Format("SELECT col.CollectionID, col.Name, col.LastChangeTime, col.LastRefreshTime FROM SMS_Collection AS col INNER JOIN SMS_CollectToSubCollect AS csc ON col.CollectionID = csc.subCollectionID WHERE csc.ParentCollectionID = '{0}' {{AND}} ORDER BY csc.subCollectionID", EscapeWqlString(CollectionID));
            }
        }

        public string SystemQueryString
        {
            get
            {
                return string.Format("SELECT sy.ResourceID, sy.Name, sy.NetbiosName, sy.OperatingSystemNameandVersion, sy.SystemOUName, sy.SystemGroupName, sy.ResourceNames, sy.CreationDate, sy.ResourceDomainORWorkgroup FROM SMS_Collection AS col INNER JOIN SMS_FullCollectionMembership AS fcm ON col.CollectionID = fcm.CollectionID INNER JOIN SMS_R_System AS sy ON fcm.ResourceID = sy.ResourceID WHERE col.CollectionID = '{0}' {{AND}} ORDER BY sy.ResourceID", EscapeWqlString(CollectionID));
            }
        }

        public string UnknownSystemQueryString
        {
            get
            {
                // Keeps only unknown systems with Decommissioned = 0. The query selects
                // Description, which WqlSystem.NetbiosName falls back to when NetbiosName is null.
                return string.Format("SELECT sy.ResourceID, sy.Name, sy.Description, sy.CreationDate FROM SMS_Collection AS col INNER JOIN SMS_FullCollectionMembership AS fcm ON col.CollectionID = fcm.CollectionID INNER JOIN SMS_R_UnknownSystem AS sy ON fcm.ResourceID = sy.ResourceID WHERE col.CollectionID = '{0}' AND sy.Decommissioned = 0 {{AND}} ORDER BY sy.ResourceID", EscapeWqlString(CollectionID));
            }
        }

        public string UserQueryString
        {
            get
            {
                return string.Format("SELECT us.ResourceID, us.FullUserName, us.UniqueUserName, us.UserOUName, us.UserGroupName, us.WindowsNTDomain, us.CreationDate FROM SMS_Collection AS col INNER JOIN SMS_FullCollectionMembership AS fcm ON col.CollectionID = fcm.CollectionID INNER JOIN SMS_R_User AS us ON fcm.ResourceID = us.ResourceID WHERE col.CollectionID = '{0}' {{AND}} ORDER BY us.ResourceID", EscapeWqlString(CollectionID));
            }
        }
        public string AdvertismentQueryString
        {
            get
            {
                return string.Format("SELECT AdvertisementID, CollectionID, PackageID, ProgramName FROM SMS_Advertisement WHERE CollectionID = '{0}' {{AND}} ORDER BY AdvertisementID", EscapeWqlString(CollectionID));
            }
        }
        #endregion

        #region Public Properties
        public string CollectionID { get { return _collectionID; } }
        public string Name { get { return _name; } }
        public DateTime? LastChangeTime { get { return _lastChangeTime; } }
        public DateTime? LastRefreshTime { get { return _lastRefreshTime; } }
        #endregion
        /// <summary>
        /// Takes the 14 digits before the first dot and parses them with yyyyMMddHHmmss in the
        /// current culture. Text with no dot, or text that fails to parse, returns null, and the
        /// out argument always overwrites the initial DateTime.Now.
        /// </summary>
        private DateTime? StringToDateTime(string dateTimeString)
        {
            DateTime dateTime = DateTime.Now;
            int dot = dateTimeString.IndexOf(".");
            if (dot >= 0 && DateTime.TryParseExact(dateTimeString.Substring(0, dot), "yyyyMMddHHmmss", null, DateTimeStyles.None, out dateTime))
                return dateTime;

            return null;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; in the other order, the backslash
        /// added before each quote would itself be doubled. For example, A'B\C becomes A\'B\\C.
        /// Null passes through unchanged, and string.Format renders it as empty, which gives ''.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        #region Public Properties
        /// <summary>
        /// Only the name-only constructor sets this; objects read from WMI keep false.
        /// </summary>
        public bool IsAdCollection { get { return _isADCollection; } }
        #endregion
    }
}
