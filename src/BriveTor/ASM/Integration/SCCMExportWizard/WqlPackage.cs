/*
 * Holds one software package, either read from WMI or built from given values, plus containers for
 * related collections, users, systems and programs that callers fill through the getters. The WMI
 * constructor copies eight properties into fields and marks the package New and selected. The
 * value constructor sets the same fields directly. Escaped query strings for the package's
 * programs and target collections are built from its ID, and the refresh time in WMI text form is
 * parsed for Modified.
 */
using System;
using System.Collections.Generic;
using WbemScripting;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlPackage : WqlObject
    {
        private List<string> wmiProperties = new List<string>() {
            "ActionInProgress",
            "Description",
            "ExtendedData",
            "ExtendedDataSize",
            "ForcedDisconnectDelay",
            "ForcedDisconnectEnabled",
            "ForcedDisconnectNumRetries",
            "Icon",
            "IconSize",
            "IgnoreAddressSchedule",
            "ISVData",
            "ISVDataSize",
            "Language",
            "LastRefreshTime",
            "Manufacturer",
            "MIFFilename",
            "MIFName",
            "MIFPublisher",
            "MIFVersion",
            "Name",
            "PackageID",
            "PackageType",
            "PkgFlags",
            "PkgSourceFlag",
            "PkgSourcePath",
            "PreferredAddressType",
            "Priority",
            "RefreshPkgSourceFlag",
            "RefreshSchedule",
            "ShareName",
            "ShareType",
            "SourceDate",
            "SourceSite",
            "SourceVersion",
            "StoredPkgPath",
            "StoredPkgVersion",
            "Version"
        };

        private Dictionary<string,WqlCollection> _collections = new Dictionary<string,WqlCollection>();

		private Dictionary<string,WqlUser> _users = new Dictionary<string,WqlUser>();

		private Dictionary<string,WqlSystem> _systems = new Dictionary<string,WqlSystem>();
		
		private List<WqlProgram> _programs = new List<WqlProgram>();

        /// <summary>
        /// Start as empty strings; a value-built package keeps them for description, source path
        /// and source site.
        /// </summary>
        private string _packageID = "";
        private string _name = "";
        private string _manufacturer = "";
        private string _version = "";
        private string _description = "";
        private string _lastRefreshTime = "";
        private string _pkgSourcePath = "";
        private string _sourceSite = "";

        public WqlPackage(SWbemObject obj) : base(obj)
        {
			_collections = new Dictionary<string,WqlCollection>();
			_users = new Dictionary<string,WqlUser>();
			_systems = new Dictionary<string,WqlSystem>();
			
            // A null object comes from the value constructor. In that case no properties are read,
            // and Status and Selected keep their defaults.
            if (obj != null)
            {            
				_packageID = this["PackageID"].ToString();
				_name = this["Name"].ToString();
				_manufacturer = this["Manufacturer"].ToString();
				_version = this["Version"].ToString();
				_description = this["Description"].ToString();
				_lastRefreshTime = this["LastRefreshTime"].ToString();
				_pkgSourcePath = this["PkgSourcePath"].ToString();
				_sourceSite = this["SourceSite"].ToString();

				Status = EntityStatus.New;

                Selected = true;
            }
		}

		/// <summary>
		/// Chains to the WMI constructor with null, so the containers exist and Status and Selected
		/// stay at their defaults before the given values are set.
		/// </summary>
		internal WqlPackage(string packageID,
			string name,
			string manufacturer,
			string version,
			DateTime? modified
		) : this((SWbemObject)null)
		{
			_packageID = packageID;
			_name = name;
			_manufacturer = manufacturer;
			_version = version;
			
			if (modified != null)
			{
				// Writes the time in the WMI text form so ModifiedDateTime can parse it back. The
				// part after the dot is fixed text, and the time is written as given with no zone
				// conversion.
				_lastRefreshTime = modified.Value.ToString("yyyyMMddHHmmss.000000+000");
			}
		}

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; the reverse order would also double
        /// the backslash added before each quote. For example, O'Neil\x becomes O\'Neil\\x. Null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeWql(string value)
        {
            return (value == null ? value : value.Replace("\\", "\\\\").Replace("'", "\\'"));
        }

        /// <summary>
        /// Joins package, program, advertisement and collection on the package ID to list the
        /// collections the package is advertised to. The formatted text keeps a literal {AND} token
        /// after the package filter.
        /// </summary>
        internal string CollectionQueryString
        {
            get { return(string.Format("SELECT col.CollectionID, col.Name, col.LastChangeTime, col.LastRefreshTime FROM SMS_Package AS Pack INNER JOIN SMS_Program AS Prog ON Pack.PackageID = Prog.PackageID INNER JOIN SMS_Advertisement AS Ad ON Pack.PackageID = Ad.PackageID INNER JOIN SMS_Collection AS col ON ad.CollectionID = col.CollectionID WHERE Pack.PackageID = '{0}' {{AND}} ORDER BY col.CollectionID", EscapeWql(_packageID))); }
        }

        /// <summary>
        /// Lists the package's programs ordered by name, using the same escaping and {AND} token as
        /// the collection query.
        /// </summary>
        internal string ProgramQueryString
        {
            get { return(string.Format("SELECT PackageID, ProgramName, CommandLine, DriveLetter FROM SMS_Program WHERE PackageID = '{0}' {{AND}} ORDER BY ProgramName", EscapeWql(_packageID))); }
        }

		internal Dictionary<string,WqlCollection> Collections
		{
			get { return(_collections); }
		}

		internal Dictionary<string,WqlUser> Users
		{
			get { return(_users); }
		}

		internal Dictionary<string,WqlSystem> Systems
		{
			get { return(_systems); }
		}

		internal List<WqlProgram> Programs
		{
			get { return(_programs); }
		}

		public bool Selected
		{
			get;
			set;
		}

		public string Name
		{
			get { return(_name); }
		}

		public string Manufacturer
		{
			get { return(_manufacturer); }
		}

		public string Version
		{
			get { return(_version); }
		}

		public string Description
		{
			get { return(_description); }
		}

		public string SourcePath
		{
			get { return(_pkgSourcePath); }
		}

        /// <summary>
        /// Keeps only the text before the first dot and parses it exactly as yyyyMMddHHmmss, so the
        /// fraction and offset after the dot are ignored. A missing dot or a failed parse gives
        /// null, as does the empty string of a value-built package with no time.
        /// </summary>
        internal DateTime? ModifiedDateTime
        {
            get
            {
                DateTime dt = DateTime.Now;

                int dot = _lastRefreshTime.IndexOf(".");

                if (dot < 0)
                {
                    return (null);
                }

                if (DateTime.TryParseExact(_lastRefreshTime.Substring(0, dot), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dt))
                {
                    return (dt);
                }

                return (null);
            }
        }
        
        /// <summary>
        /// Same moment with the time of day dropped, or null when ModifiedDateTime is null.
        /// </summary>
        public DateTime? Modified
        {
            get
            {
                DateTime? dt = ModifiedDateTime;

                if (dt != null)
                {
                    return (dt.Value.Date);
                }
                else
                {
                    return (null);
                }
            }
        }

        public EntityStatus Status
        {
            get;

            internal set;
        }
        
        /// <summary>
        /// Specifies whether or not getting detailed information about deployments
        /// and advertisements for this package was successful
        /// </summary>
        internal LoadStatus LoadStatus
        {
            get;

            set;
        }

        internal string PackageID
        {
            get { return(_packageID); }
        }

        internal string SourceSite
        {
            get { return (_sourceSite); }
        }

        /// <summary>
        /// Restricts rows to PackageType 0. This literal is not passed through String.Format, so
        /// its text keeps the doubled braces as written.
        /// </summary>
        public static string QueryString = "SELECT PackageID, Name, Manufacturer, Version, Description, PkgSourcePath, SourceSite, LastRefreshTime FROM SMS_Package WHERE PackageType = 0 {{AND}} ORDER BY PackageID";
        /// <summary>
        /// Counts every SMS_Package row, without the PackageType filter used above.
        /// </summary>
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_Package";
    }
}
