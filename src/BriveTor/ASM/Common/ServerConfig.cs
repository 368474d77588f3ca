/*
 * Reads server settings from a name/value collection into public fields one key at a time, logging
 * an info line per key. Values come either from ASP.NET's AppSettings or from the appSettings
 * entries of a named config file parsed by hand, and both routes end in the same constructor.
 * ServerConfiguration copies a ServerConfig into read-only properties, normalising the reports URL
 * and checking the two directory paths whenever they are read.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Web.Configuration;
using BriveTor.ASM.Common.WebConfig;

namespace BriveTor.ASM.Common
{
	public class ServerConfig
	{
		public string BaseDir;
		/// <summary>
		/// Kept when the InstanceIdentifier key is absent, because that read falls back to the
		/// current value with ??.
		/// </summary>
		public string InstanceIdentifier = System.Environment.MachineName;
		public string SQLScriptsDir;
		public string RuleModuleDir;
		public string ReportsBaseReportType;
		public string ReportsBaseUrl;
		public string TempImages;
		/// <summary>
		/// Default kept when MaxEventLogType is absent or fails to parse.
		/// </summary>
		public System.Diagnostics.EventLogEntryType MaxLogEntryType = System.Diagnostics.EventLogEntryType.Error;

		public string ChartsNewFilePrefix;
		public string ChartsVirtualDirectory;
		public string ChartsImagesVirtualDirectory; 

		// takes in a NameValueCollection parm for easy setup
		// and testing (you can, for example, build one then pass it)
		public ServerConfig(NameValueCollection settings)
		{
			string mess;
			// k holds the key being read so that a catch block can name it in its log line.
			string k = String.Empty;
			
			// read setting: SQLScriptsDir
			try
			{
				// NameValueCollection returns null for a missing key rather than throwing, so an
				// absent key takes this path and logs a Read line with an empty value; a catch is
				// reached only when a later step on the value throws.
				k = "SQLScriptsDir";
				this.SQLScriptsDir = settings[k];
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.SQLScriptsDir);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", "SQLScriptsDir", ex.Message);
			}
			Logger.Info(mess);

			// read setting: BaseDir
			try
			{
				k = "BaseDir";
				this.BaseDir = settings[k];
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.BaseDir);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess);

			// read setting: RuleModuleDir
			try
			{
				k = "RuleModuleDir";
				this.RuleModuleDir = settings[k];
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.RuleModuleDir);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess);

			// read setting: InstanceIdentifier
			try
			{
				k = "InstanceIdentifier";
				this.InstanceIdentifier = settings[k] ?? this.InstanceIdentifier;
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.InstanceIdentifier);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess);

			// read setting: ReportsBaseReportType
			try
			{
				k = "BriveTor.ASM.Web.Reporting.BaseReport.ReportsType";
				this.ReportsBaseReportType = settings[k];
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.ReportsBaseReportType);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", "BriveTor.ASM.Web.Reporting.BaseReport.ReportsType", ex.Message);
			}
			Logger.Info(mess);

			// read setting: ReportsBaseUrl
			try
			{
				k = "BriveTor.ASM.Web.Reporting.BaseReport.ReportsBaseUrl";
				this.ReportsBaseUrl = settings[k];
				// An absent key leaves ReportsBaseUrl null, so EndsWith throws and the catch logs
				// the key as not present; otherwise a slash is appended when neither kind ends the
				// value: 'reports' becomes 'reports/', while 'reports\' is kept.
				if (! this.ReportsBaseUrl.EndsWith("\\") && ! this.ReportsBaseUrl.EndsWith("/"))
				{
					this.ReportsBaseUrl += "/";
				} 
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.ReportsBaseUrl);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", "BriveTor.ASM.Web.Reporting.BaseReport.ReportsBaseUrl", ex.Message);
			}
			Logger.Info(mess);

			// read setting: TempImages
			try
			{
				k = "TempImages";
				this.TempImages = settings[k];
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.TempImages);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", "TempImages", ex.Message);
			}
			Logger.Info(mess);

			// read setting: MaxLogEntryType
			try
			{
				k = "MaxEventLogType";
				string setting = settings[k];
				if (setting != null)
				{
					// Enum.Parse accepts a member name or a number; an unknown name throws, the
					// catch logs it, and the Error default stays.
					this.MaxLogEntryType = (System.Diagnostics.EventLogEntryType) Enum.Parse(typeof(System.Diagnostics.EventLogEntryType), setting);
				}
				mess = String.Format("Read config file setting {0}, value: {1}", k, this.MaxLogEntryType);
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess);

			// read setting: ChartsNewFilePrefix
			try
			{
				k = "ASMChart.ChartsNewFilePrefix";
				string setting = settings[k];
				// The chart settings test for null explicitly, so an absent key is logged as
				// missing and the field stays null.
				if (setting == null)
				{
					mess = String.Format("Setting {0} is not present", k);
				}
				else
				{
					this.ChartsNewFilePrefix = settings[k];
					mess = String.Format("Read config file setting {0}, value: {1}", k, this.ChartsNewFilePrefix);
				}
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess); 
			
			try
			{
				k = "ASMChart.ChartsVirtualDirectory";
				string setting = settings[k];
				if (setting == null)
				{
					mess = String.Format("Setting {0} is not present", k);
				}
				else
				{
					this.ChartsVirtualDirectory = settings[k];
					mess = String.Format("Read config file setting {0}, value: {1}", k, this.ChartsVirtualDirectory);
				}
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess); 
			try
			{
				k = "ASMChart.ImagesVirtualDirectory";
				string setting = settings[k];
				if (setting == null)
				{
					mess = String.Format("Setting {0} is not present", k);
				}
				else
				{
					this.ChartsImagesVirtualDirectory = settings[k];
					mess = String.Format("Read config file setting {0}, value: {1}", k, this.ChartsImagesVirtualDirectory);
				}
			}
			catch (Exception ex)
			{
				mess = String.Format("Setting {0} not present, message: {1}", k, ex.Message);
			}
			Logger.Info(mess);
		}

		// for ASP.net in WebConfig
		public static ServerConfig CreateFromWebConfig()
		{
			// Reads the running web application's appSettings.
			return new ServerConfig(WebConfigurationManager.AppSettings);
		}

		// for QueueProcessor
		public static ServerConfig CreateFromWebConfig(string web_cfg_file)
		{
			NameValueCollection settings = new NameValueCollection();
			XmlDocument configDoc = new XmlDocument();
			// With no resolver, external resources referenced by the file are not fetched during
			// Load.
			configDoc.XmlResolver = null;
			configDoc.Load(web_cfg_file);
			XmlNamespaceManager ns = new XmlNamespaceManager(configDoc.NameTable);
			// Binding x to the root element's namespace lets the XPath steps match elements
			// declared in that namespace.
			ns.AddNamespace("x", configDoc.DocumentElement.NamespaceURI);
			XmlNodeList appSettings = configDoc.SelectNodes("/x:configuration/x:appSettings/x:add", ns);
			foreach (XmlElement aset in appSettings)
			{
				// A key that appears in more than one add element keeps the value from the later
				// one.
				settings[aset.GetAttribute("key")] = aset.GetAttribute("value");
			}
			return new ServerConfig(settings);
		}
	}

	/// <summary>
	/// Holds the server settings read through a ServerConfig in a single point in memory.
	/// </summary>
	public class ServerConfiguration
	{
		/// <summary>
		/// Snapshot copied from a ServerConfig by Init; later changes to that ServerConfig's fields
		/// do not reach these.
		/// </summary>
		string _base_dir;
		string _instance_identifier;
		string _sql_scripts_dir;
		string _rule_module_dir;
		string _reports_base_url;
		string _temp_images;
		string _reports_base_report_type;

		public ServerConfiguration()
		{
			// Reads the web application's appSettings on construction.
			Init(ServerConfig.CreateFromWebConfig());
		}

		public ServerConfiguration(ServerConfig cfg)
		{
			Init(cfg);
		}

		/// <summary>
		/// Init is public, so it can be called again to replace every setting from another
		/// ServerConfig.
		/// </summary>
		public void Init(ServerConfig cfg)
		{
			_base_dir = cfg.BaseDir;
			_instance_identifier = cfg.InstanceIdentifier;
			_rule_module_dir = cfg.RuleModuleDir;
			_reports_base_report_type = cfg.ReportsBaseReportType;
			// Every trailing '/' is trimmed and exactly one added back: 'reports//' becomes
			// 'reports/', a null URL becomes '/', and 'reports\' becomes 'reports\/'.
			_reports_base_url = (cfg.ReportsBaseUrl ?? String.Empty).TrimEnd(new char[] { '/' }) + "/";
			_sql_scripts_dir = cfg.SQLScriptsDir;
			_temp_images = cfg.TempImages;

			// The chart values are public fields, copied here and changeable by callers
			// afterwards.
			ChartsImagesVirtualDirectory = cfg.ChartsImagesVirtualDirectory;
			ChartsNewFilePrefix = cfg.ChartsNewFilePrefix;
			ChartsVirtualDirectory = cfg.ChartsVirtualDirectory;
		}

		public string BaseDir
		{
			get
			{
				return _base_dir;
			}
		}

		public string InstanceIdentifier
		{
			get
			{
				return _instance_identifier;
			}
		}
		public string SQLScriptsDir
		{
			get
			{
				// Existence is checked on every read, so a directory removed after startup raises
				// ASMConfigEntry at the next access after logging the reason; a null path also
				// fails the check.
				if (!System.IO.Directory.Exists(_sql_scripts_dir))
				{
					string reason = string.Format("Invalid path for SQLScriptsDir setting (current value:{0})", _sql_scripts_dir);
					Logger.Error(reason);
					throw new BriveTor.ASM.Common.Exceptions.ASMConfigEntry(reason);
				}
				return _sql_scripts_dir;
			}
		}

		public string RuleModuleDir
		{
			get 
			{
				// Same per-read existence check as SQLScriptsDir.
				if (!System.IO.Directory.Exists(_rule_module_dir))
				{
					string reason = string.Format("Invalid path for RuleModuleDir setting (current value:{0})", _rule_module_dir);
					Logger.Error(reason);
					throw new BriveTor.ASM.Common.Exceptions.ASMConfigEntry(reason);
				}
				return _rule_module_dir;
			}
		}

		public string ReportsBaseUrl
		{
			get
			{
				return _reports_base_url;
			}
		}

		public string TempImages
		{
			get
			{
				return _temp_images;
			}
		}

		public string ReportsBaseReportType
		{
			get
			{
				return _reports_base_report_type;
			}
		}

		// Chart settings
		public string ChartsNewFilePrefix;
		public string ChartsVirtualDirectory;
		public string ChartsImagesVirtualDirectory; 
	}
}
