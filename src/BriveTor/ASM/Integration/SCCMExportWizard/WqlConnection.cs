/*
 * Opens a WMI connection to a ConfigMgr site provider through the WbemScripting COM locator, then
 * hands out typed readers over WQL query results. Open must succeed before any query, because it
 * sets the SWbemServices object that Query and QueryConfigurationItem use. Open also finds the
 * site code when none is given and sets TargetVersion from the site's version. Query picks the
 * WqlReader subclass from an entity class name, runs the query text as given and passes the shared
 * cancel handle to each reader.
 */
using System;
using System.Threading;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    internal class WqlConnection : Connection
    {
        /// <summary>
        /// Wait handle supplied by the caller; this class only passes it on to each reader it
        /// creates.
        /// </summary>
        private WaitHandle _cancel_event;

        private WbemScripting.SWbemServices _connection;

		/// <summary>
		/// Recorded by Open for the read-only properties below. They are assigned only after both
		/// connections and the version query finish, so a failed Open leaves earlier values in
		/// place.
		/// </summary>
		private string _host;
		private string _site;
		private string _user;
		private string _password;    

		private WaitHandle CancelEvent
		{
			get { return(_cancel_event); }
		}

        public WqlConnection(WaitHandle cancel_event)
        {
            _cancel_event = cancel_event;

            // Default until Open reads the site version; Open can only change it to ConfigMgr2012.
            TargetVersion = TargetSCCMversion.ConfigMgr2007;
        }

        public override void Open(string host, string site, string user, string password)
        {
            // Checked first, so a disabled DCOM gives a readable message before any COM object is
            // created.
            if (!Checks.DcomEnabled())
            {
                throw new Exception("In order to connect to ConfigMgr, you need to enable Distributed COM (DCOM) on this computer. See the Help for more information.");
            }

            Type locatorType;
            object locatorObject;

            // Creates the scripting locator COM object from its class ID; ConnectServer on it
            // opens each namespace below.
            locatorType = Type.GetTypeFromCLSID(new Guid("76A64158-CB41-11D1-8B02-00600806D9B6"));
            locatorObject = Activator.CreateInstance(locatorType);
            WbemScripting.ISWbemLocator locator = (WbemScripting.ISWbemLocator)locatorObject;

            WbemScripting.SWbemObjectSet set;

            // With no site code given, the code connects to the top SMS namespace and asks for the
            // provider entry marked for the local site. The first row's SiteCode is used and the
            // loop stops after it.
            if ((site == null) || (site.Length == 0))
            {
                _connection = locator.ConnectServer(host, "\\Root\\SMS", user, password, "", "", 0, null);
                set = _connection.ExecQuery("SELECT SiteCode FROM SMS_ProviderLocation WHERE ProviderForLocalSite = 1", "WQL", 16, null);

                foreach (WbemScripting.SWbemObject p in set)
                {
                    site = (p.Properties_.Item("SiteCode", 0).Value).ToString();

                    break;
                }                
            }

            // The site here is either the caller's or the one found above; an empty result set
            // leaves it empty, and Open ends here.
            if ((site == null) || (site.Length == 0))
            {
                throw new Exception("Unable to determine SCCM site");
            }

            // Replaces any earlier connection with the site namespace, e.g. site ABC gives
            // \Root\SMS\Site_ABC; every later query runs against it.
            _connection = locator.ConnectServer(host, string.Format("\\Root\\SMS\\Site_{0}", site), user, password, "", "", 0, null);

            // Only the first SMS_Site row is read. Its version is split on dots and the first part
            // is compared as text: "5.00.7804.1000" gives "5" and selects ConfigMgr2012, while
            // "4.00.6487.2000" keeps ConfigMgr2007.
            set = _connection.ExecQuery("SELECT Version FROM SMS_Site", "WQL", 16, null);

            foreach (WbemScripting.SWbemObject p in set)
            {
                var version_string = (p.Properties_.Item("Version", 0).Value).ToString().Split('.');

                if (version_string.Length > 0 && version_string[0] == "5")
                {
                    TargetVersion = TargetSCCMversion.ConfigMgr2012;
                }

                break;
            }
        

			_host = host;
			_site = site;
			_user = user;
			_password = password;
		}

		public override string Host
		{
			get { return(_host); }
		}

		public override string Site
		{
			get { return(_site); }
		}

		public override string User
		{
			get { return(_user); }
		}

		public override string Password
		{
			get { return(_password); }
		}
		
		public override void Close()
		{
			// Nothing
		}
		
		public override void Dispose()
		{
			// Nothing
		}
		
		/// <summary>
		/// Selects every property of the class and picks the reader from that same class name.
		/// </summary>
		public override Reader Query(string objclass)
		{
			return(Query(objclass, String.Format("SELECT * FROM {0}", objclass)));
		}
		
		/// <summary>
		/// The class name only picks the reader type, and queryString runs unchanged, so it may
		/// select fewer columns, or count rows under the "COUNT" key. The query runs inside each
		/// case, so an unknown name throws before anything is sent.
		/// </summary>
		public Reader Query(string objclass, string queryString)
		{
			switch (objclass)
			{
				case "COUNT":
					return(new WqlEntityCountReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_G_System_OPERATING_SYSTEM":
					return(new WqlOperatingSystemReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Package":
					return(new WqlPackageReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Program":
					return(new WqlProgramReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Application":
					return(new WqlApplicationReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_DeploymentType":
					return(new WqlDeploymentTypeReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_DeploymentSummary":
					return(new WqlDeploymentSummaryReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Content":
					return(new WqlContentReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Advertisement":
					return(new WqlAdvertisementReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_Collection":
					return(new WqlCollectionReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_R_User":
					return(new WqlUserReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_R_System":
					return(new WqlSystemReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_R_UnknownSystem":
					return(new WqlUnknownSystemReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				case "SMS_R_UserGroup":
					return(new WqlUserGroupReader(_connection.ExecQuery(queryString, "WQL", 16, null), CancelEvent));
				default:
					throw(new ApplicationException(string.Format("No entity reader class is available for the entity '{0}'.", objclass)));
			}
		}
		
		/// <summary>
		/// Fetches one object by its WMI path instead of running a query.
		/// </summary>
		public WqlConfigurationItem QueryConfigurationItem(string path)
		{
			return(new WqlConfigurationItem(_connection.Get(path, 0, null)));
		}
	}
}
