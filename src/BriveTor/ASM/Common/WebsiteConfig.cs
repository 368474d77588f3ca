/*
 * Holds web hosting settings: server type, site and application names, port, application pool and
 * URLs. Field initializers supply the defaults.
 */
namespace BriveTor.ASM.Common
{
	public sealed class WebsiteConfig 
	{
		public WebsiteConfig()
		{
		}

		const string _appPoolSuffix = "AppPool";

		/// <summary>
		/// Numbers: AWS 0, IIS 1, Server_32Bit 2. The aliases reuse the AWS and IIS numbers, and a
		/// new config's ServerType is 0, which is AWS.
		/// </summary>
		public enum WebServerType
		{

			AWS,
			IIS,
			Server_32Bit,
			LanroNiaWebServer = AWS,
			// the configuration wizard's names
			ASM = AWS,
			IISEXPRESS = IIS
		}

		private WebServerType _serverType;
		public WebServerType ServerType
		{
			get { return _serverType; }
			set { _serverType = value; }
		}

		private string _iisServerName;
		public string IISServerName 
		{
			get { return _iisServerName; }
			set { _iisServerName = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public static string LOCALHOST { get { return "localhost"; } }
		[System.Xml.Serialization.XmlIgnore]
		public static string DEFAULT_WEBSITENAME { get { return "BriveTor"; } }
		[System.Xml.Serialization.XmlIgnore]
		public static string LEGACY_WEBSITENAME { get { return "LanroNia"; } }

		/// <summary>
		/// Field initializers run in order, so WebsiteName and WebApplicationName both start as
		/// DEFAULT_WEBSITENAME.
		/// </summary>
		private string _websiteName = DEFAULT_WEBSITENAME;

		public string WebsiteName
		{
			get { return _websiteName; }
			set { _websiteName = value; }
		}

		private string _webSiteNameCache;

		public string WebsiteNameCache
		{
			get { return _webSiteNameCache; }
			set { _webSiteNameCache = value; }
		}
		
		private string _webApplicationName = DEFAULT_WEBSITENAME;

		public string WebApplicationName
		{
			get { return _webApplicationName; }
			set { _webApplicationName = value; }
		}
		private string _webApplicationNameCache;

		public string WebApplicationNameCache
		{
			get { return _webApplicationNameCache; }
			set { _webApplicationNameCache = value; }
		}
		/// <summary>
		/// Default port is 8199.
		/// </summary>
		private int _websitePort = 8199;

		public int WebsitePort
		{
			get { return _websitePort; }
			set { _websitePort = value; }
		}

		/// <summary>
		/// Computed once at construction as DEFAULT_WEBSITENAME followed by the suffix. Later
		/// changes to WebsiteName or WebApplicationName do not update it.
		/// </summary>
		private string _webApplicationPool = DEFAULT_WEBSITENAME+_appPoolSuffix;

		public string WebApplicationPool
		{
			get { return _webApplicationPool; }
			set { _webApplicationPool = value; }
		}

		/// <summary>
		/// Starts as "Default"; SiteDescription and ServerURL start null.
		/// </summary>
		private string _siteName = "Default";
		
		public string SiteName
		{
			get { return _siteName; }
			set { _siteName = value; }
		}

		private string _siteDescription;

		public string SiteDescription
		{
			get { return _siteDescription; }
			set { _siteDescription = value; }
		}

		private string _serverURL;

		public string ServerURL
		{
			get { return _serverURL; }
			set { _serverURL = value; }
		}
	}
}
