/*
 * Defines editable, change-notifying database settings and a sealed variant for the configuration
 * wizard. DBConfig's setters store a value and raise PropertyChanged, mostly only when it differs;
 * ServerInstance and ASMDatabase also announce the computed Identifier. A settings constructor
 * fills a DBConfig from a NameValueCollection on top of the parameterless defaults, logging one
 * line per key. DatabaseConfig adds install options and builds a SqlConnectionStringBuilder from
 * either the normal or the create-database credentials. ShallowClone lets callers change a copy
 * without touching the original.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;

namespace BriveTor.ASM.Common
{
	public class DBConfig:System.ComponentModel.INotifyPropertyChanged, IShallowCloneable<DBConfig>
	{
		private string _server_instance;
		private Guid id;

        /// <summary>
        /// Recomputed on every read, never stored. Because it has no setter, the ServerInstance and
        /// ASMDatabase setters raise its change notification.
        /// </summary>
        public string Identifier
        {
            get
            {
                return ServerInstance + ":" + ASMDatabase;
            }
        }

		/// <summary>
		/// Defaults applied before any settings are read. No handler can be attached yet, so the
		/// notifications these setters raise reach nobody.
		/// </summary>
		public DBConfig()
		{
			ServerType=DBConfiguration.DatabaseServerTypeEnum.MSSQL;
			SQLTimeout=60;
			SQLQueryTimeout=600;
			SQLLongRunningTimeout=6000;
			BulkCopyTimeout=1800;
            DefaultSchema = "dbo";
		}

		public Guid Id
		{
			get { return id; }
			set { id = value; }
		}

		[System.ComponentModel.Description("The address (server\\instance) of the database server instance (MS SQL Server style)"), System.ComponentModel.Category("Database")]
		public string ServerInstance
		{
			get { return _server_instance; }
			set
			{
				// Assigning the current value raises nothing; a real change raises ServerInstance,
				// then Identifier.
				if (value != _server_instance)
				{
					_server_instance = value;
                    NotifyPropertyChanged("ServerInstance");
                    NotifyPropertyChanged("Identifier");
                }
			}
		}

		DBConfiguration.DatabaseServerTypeEnum _server_type;

		[System.ComponentModel.Browsable(false),System.ComponentModel.Category("Database")]
		public DBConfiguration.DatabaseServerTypeEnum ServerType
		{
			get { return _server_type; }
			// Unlike the other setters, this one raises ServerType even when the value is
			// unchanged.
			set
			{
				_server_type=value;
				NotifyPropertyChanged("ServerType");
			}
		}
		
		string _sql_user, _sql_password, _windows_username, _windows_password,_local_account_username,_local_account_password;
		
		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("The Windows username for impersonation to connect to the database")]
		public string WindowsUsername
		{
			get { return _windows_username; }
			set
			{
				if(value!=_windows_username)
				{
					_windows_username=value;
					NotifyPropertyChanged("WindowsUsername");
				}
			}
		}
		
		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("The Windows username for impersonation to connect to the database")]
		public string LocalAccountUsername
		{
			get { return _local_account_username; }
			set
			{
				if(value!=_local_account_username)
				{
					_local_account_username=value;
					NotifyPropertyChanged("LocalAccountUsername");
				}
			}
		}
		
		/// <summary>
		/// Plain auto-property, so changing it raises no PropertyChanged.
		/// </summary>
		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("The default schema to be used for any user account created by the configuration wizard")]
		public string DefaultSchema { get; set; }
		
		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("The Windows user password for impersonation to connect to the database"),System.Xml.Serialization.XmlIgnoreAttribute,System.ComponentModel.PasswordPropertyText(true)]
		public string WindowsPassword
		{
			get { return _windows_password; }
			set
			{
				if(value!=_windows_password)
				{
					_windows_password=value;
					NotifyPropertyChanged("WindowsPassword");
				}
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute,System.ComponentModel.Category("Authentication"),System.ComponentModel.PasswordPropertyText(true),System.ComponentModel.Description("The Windows user password for impersonation to connect to the database")]
		public string LocalAccountPassword
		{
			get { return _local_account_password; }
			set
			{
				if(value!=_local_account_password)
				{
					_local_account_password=value;
					NotifyPropertyChanged("LocalAccountPassword");
				}
			}
		}

		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("Use the Web Service NT user to connect to the database. Clear the SQLUser property to use integrated security"),System.Xml.Serialization.XmlIgnoreAttribute]
		public bool UseIntegratedSecurity
		{
			// True when SQLUser is null or empty, and the SQLUser setter raises its change.
			// GetSQLConnectionStringBuilder applies the same rule, but checks
			// CreateDatabaseSQLUsername instead during database creation.
			get
			{
				return string.IsNullOrEmpty(SQLUser);
			}
		}

		[System.ComponentModel.Description("The SQL username used to connect to the database"),System.ComponentModel.Category("Authentication")]
		public string SQLUser
		{
			get { return _sql_user; }
			set
			{
				if(value!=_sql_user)
				{
					_sql_user=value;
					NotifyPropertyChanged("SQLUser");
					NotifyPropertyChanged("UseIntegratedSecurity");
				}
			}
		}

		[System.ComponentModel.Category("Authentication"),System.ComponentModel.Description("The SQL password used to connect to the database"),System.ComponentModel.PasswordPropertyText(true),System.Xml.Serialization.XmlIgnoreAttribute]
		public string SQLPassword
		{
			get { return _sql_password; }
			set
			{
				if(value!=_sql_password)
				{
					_sql_password=value;
					NotifyPropertyChanged("SQLPassword");
				}
			}
		}

		/// <summary>
		/// This is the form XmlSerializer writes, because SQLPassword itself is XmlIgnore'd. Values
		/// round-trip through TokenStore's Encrypt and Decrypt.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string SQLPasswordEncrypted
		{
			get
			{
				// A null or empty password reads as string.Empty, never as ciphertext.
				if (!string.IsNullOrEmpty(SQLPassword))
					return TokenStore.Encrypt(SQLPassword);
				return string.Empty;
			}
			set
			{
				// Null and "" are stored as given rather than decrypted. So a null password that
				// is saved and reloaded comes back as "": the getter gave "", and the setter
				// stores it.
				SQLPassword = string.IsNullOrEmpty(value) ? value : TokenStore.Decrypt(value);
			}
		}

		string _asm_database;

		[System.ComponentModel.Category("Database"),System.ComponentModel.DisplayName("Database"),System.ComponentModel.Description("The name of the database")]
		public string ASMDatabase
		{
			get { return _asm_database; }
			set
			{
				if(value!=_asm_database)
				{ _asm_database=value; NotifyPropertyChanged("ASMDatabase"); NotifyPropertyChanged("Identifier"); }
			}
		}

		int _sql_timeout, _sql_query_timeout, _sql_long_timeout, _sql_bulk_copy_timeout;

		[System.ComponentModel.Description("The timeout for connecting to the database"),System.ComponentModel.Category("Timeouts")]
		public int SQLTimeout
		{
			get { return _sql_timeout; }
			set
			{
				if(value!=_sql_timeout)
				{	_sql_timeout=value; NotifyPropertyChanged("SQLTimeout"); }
			}
		}
		
		[System.ComponentModel.Description("The timeout for running a small sql transaction"),System.ComponentModel.Category("Timeouts")]
		public int SQLQueryTimeout
		{
			get { return _sql_query_timeout; }
			set
			{
				if(value!=_sql_query_timeout)
				{	_sql_query_timeout=value; NotifyPropertyChanged("SQLQueryTimeout"); }
			}
		}

		[System.ComponentModel.Description("The timeout for running a large transaction"),System.ComponentModel.Category("Timeouts")]
		public int SQLLongRunningTimeout
		{
			get { return _sql_long_timeout; }
			set
			{
				if(value!=_sql_long_timeout)
				{	_sql_long_timeout=value; NotifyPropertyChanged("SQLLongRunningTimeout"); }
			}
		}
		
		[System.ComponentModel.Description("The timeout for bulk copying tables (used when importing data)"),System.ComponentModel.Category("Timeouts")]
		public int BulkCopyTimeout
		{
			get { return _sql_bulk_copy_timeout; }
			set
			{
				if(value!=_sql_bulk_copy_timeout)
				{	_sql_bulk_copy_timeout  =value; NotifyPropertyChanged("BulkCopyTimeout"); }
			}
		}

		string _qp_login_user;
		string _qp_login_password;

		[System.ComponentModel.Description("The LanroNia user used by the Queue Processor to login. This can be empty to use a default login."),System.ComponentModel.Category("QueueProcessor")]
		public string QueueProcessorLoginUser
		{
			get { return _qp_login_user; }
			set
			{
				if(value!=_qp_login_user)
				{ _qp_login_user=value; NotifyPropertyChanged("QueueProcessorLoginUser"); }
			}
		}

		[System.ComponentModel.PasswordPropertyText(true)]
		[System.ComponentModel.Description("The password used by the Queue Processor to login. Ignored unless QueueProcessorLoginUser has a value"),System.ComponentModel.Category("QueueProcessor")]
		public string QueueProcessorLoginPassword
		{
			get { return _qp_login_password; }
			set
			{
				if(value!=_qp_login_password)
				{ _qp_login_password=value; NotifyPropertyChanged("QueueProcessorLoginPassword"); }
			}
		}

		public static readonly char IDSEPARATOR=',';
		

		#region settings constructor
		/// <summary>
		/// Chains to this(), so any key that is missing or unreadable keeps the constructor
		/// default. Each key has its own try/catch, so one bad value never stops the rest, and each
		/// key ends in one Logger.Info line. If settings is null, every indexer call throws and is
		/// caught, so all defaults stay and each key is logged as not present.
		/// </summary>
		public DBConfig(System.Collections.Specialized.NameValueCollection settings):this()
		{
		
			string result;
			string setting_name=string.Empty;

			try
			{
				setting_name="ServerInstance";
				// A missing key makes the NameValueCollection indexer return null, and null is
				// stored as is. The same holds for SQLUser, SQLPassword and ASMDatabase below.
				this.ServerInstance=settings[setting_name];
				result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.ServerInstance);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);
			
			try
			{
				setting_name="ServerType";
				int value=0;
				// The TryParse result is ignored, so an absent or non-numeric value leaves 0,
				// which casts to Unknown and replaces the MSSQL default. Example: "2" gives Oracle
				// and "x" gives Unknown. The cast does not check range, so "9" yields an unnamed
				// value 9.
				int.TryParse(settings[setting_name],out value);
				this.ServerType=(DBConfiguration.DatabaseServerTypeEnum)value;
				result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.ServerType);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="SQLUser";
				string value=settings[setting_name];
				this.SQLUser=value;
				result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.SQLUser);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="SQLPassword";
				string value=settings[setting_name];
				this.SQLPassword=value;
				// Password lines log only the key name, never the value;
				// QueueProcessorLoginPassword below does the same.
				result=string.Format("Read config file setting {0}",setting_name);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);


			try
			{
				setting_name="ASMDatabase";
				string value=settings[setting_name];
				this.ASMDatabase=value;
				result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.ASMDatabase);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="SQLTimeout";
				string value=settings[setting_name];
				int val=0;
				// Only a parsable value is applied. Otherwise the default 60 stays, and the log
				// reports it as if it had been read.
				if(int.TryParse(value,out val))
					this.SQLTimeout=val;
				result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.SQLTimeout);
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);


			try
			{
				setting_name="SQLQueryTimeout";
				// GetValues returns null only when the key is absent. A present but non-numeric
				// value makes int.Parse throw; the catch logs it as not present with the parser's
				// message, and the default 600 stays. A key listed twice with 5 and 6 reads as
				// "5,6" and fails the same way.
				if(settings.GetValues(setting_name)!=null)
				{
					string value=settings[setting_name];
					this.SQLQueryTimeout=int.Parse(value);
					result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.SQLQueryTimeout);
				}
				else
				{result=string.Format("Setting {0} not present.",setting_name);}
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="SQLLongRunningTimeout";
				// Same scheme as SQLQueryTimeout: the default 6000 stays when the key is absent or
				// fails to parse.
				if(settings.GetValues(setting_name)!=null)
				{
					string value=settings[setting_name];
					this.SQLLongRunningTimeout=int.Parse(value);
					result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.SQLLongRunningTimeout);
				}
				else
				{result=string.Format("Setting {0} not present.",setting_name);}
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="BulkCopyTimeout";
				string value=settings[setting_name];
				// A null check replaces GetValues here with the same effect: an absent key keeps
				// 1800, and a non-numeric value throws into the catch.
				if(value==null)
					result=string.Format("Setting {0} is not present",setting_name);
				else
				{
					this.BulkCopyTimeout=int.Parse(value);
					result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.BulkCopyTimeout);
				}
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="QueueProcessorLoginUser";
				string value=settings[setting_name];
				// An absent key leaves the field null, which is the value it already has.
				if(value==null)
					result=string.Format("Setting {0} is not present",setting_name);
				else
				{
					this.QueueProcessorLoginUser=settings[setting_name];
					result=string.Format("Read config file setting {0}, value: {1}",setting_name,this.QueueProcessorLoginUser);
				}
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);

			try
			{
				setting_name="QueueProcessorLoginPassword";
				string value=settings[setting_name];
				if(value==null)
					result=string.Format("Setting {0} is not present",setting_name);
				else
				{
					this.QueueProcessorLoginPassword=settings[setting_name];
					result=string.Format("Read config file setting {0}",setting_name);
				}
			}
			catch (Exception e)
			{
				result=string.Format("Setting {0} not present, message: {1}",setting_name,e.Message);
			}
			Logger.Info(result);
		}
		#endregion
		
		#region INotifyPropertyChanged Members

		void NotifyPropertyChanged(string p)
		{
			// Copying the handler to a local means a handler removed on another thread between the
			// check and the call cannot make the call dereference null.
			System.ComponentModel.PropertyChangedEventHandler handler=PropertyChanged;
			if(handler!=null)
				handler(this,new System.ComponentModel.PropertyChangedEventArgs(p));
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region IShallowCloneable<DBConfig> Members

		public DBConfig ShallowClone()
		{
			// Copies every field, including the PropertyChanged delegate, so the clone notifies
			// the same subscribers; strings are shared but immutable. The runtime type is kept, so
			// cloning a DatabaseConfig yields a DatabaseConfig.
			DBConfig result=(DBConfig)this.MemberwiseClone();
			return result;
		}

		#endregion
	}
	
	public sealed class DatabaseConfig:DBConfig
	{
		/// <summary>
		/// DBConfig() runs first; this constructor then sets a fixed database name and raises the
		/// timeouts: connect and query to 6000, long-running to 86400, bulk copy to 1800.
		/// </summary>
		public DatabaseConfig()
		{
			ASMDatabase= "AppDNADB";
			SQLTimeout=6000;
			SQLQueryTimeout=6000;
			SQLLongRunningTimeout=86400;
			BulkCopyTimeout=1800;
		}
		
		/// <summary>
		/// DBConfig() defaults run first, and only the properties listed here are copied. So Id,
		/// the Windows and local-account credentials and the queue-processor login keep their
		/// defaults.
		/// </summary>
		public DatabaseConfig(DBConfig cfg)
		{
			ASMDatabase=cfg.ASMDatabase;
			SQLTimeout=cfg.SQLTimeout;
			SQLQueryTimeout=cfg.SQLQueryTimeout;
			SQLLongRunningTimeout=cfg.SQLLongRunningTimeout;
			BulkCopyTimeout=cfg.BulkCopyTimeout;
			SQLPassword=cfg.SQLPassword;
			SQLUser=cfg.SQLUser;
			ServerInstance=cfg.ServerInstance;
			ServerType=cfg.ServerType;
            DefaultSchema = cfg.DefaultSchema;
		}
		
		string _siteInstanceName=string.Empty;
		public string SiteInstanceName
		{
			get { return _siteInstanceName; }
			set { _siteInstanceName = value; }
		}
		
		bool _backupDatabase;
		public bool BackupDatabase
		{
			get { return _backupDatabase; }
			set { _backupDatabase = value; }
		}
		
		string _databaseBackupName;
		public string DatabaseBackupName
		{
			get { return _databaseBackupName; }
			set { _databaseBackupName = value; }
		}

		/// <summary>
		/// GetSQLConnectionStringBuilder and DatabaseConfiguration use these in place of SQLUser
		/// and SQLPassword when IsDatabaseCreation is true.
		/// </summary>
		public string CreateDatabaseSQLUsername { get; set; }
		public string CreateDatabaseSQLPassword { get; set; }
		public bool IsDatabaseCreation { get; set; }
		public bool IsUpgrade { get; set; }
		public bool IsRemoteSqlInstance { get; set; }

		/// <summary>
		/// Starts true, unlike the auto-properties below, which start false.
		/// </summary>
		bool creatingLocalServiceAccount = true;
		public bool CreatingLocalServiceAccount
		{
			get { return creatingLocalServiceAccount; }
			set { creatingLocalServiceAccount = value; }
		}
		public bool localAccountCreationPossible { get; set; }
		public bool localAccountPreviouslyCreated { get; set; }


		
		/// <summary>
		/// Numbers: WINDOWS 0, SQL 1, NONE 2. Each alias shares its target's number, so Custom ==
		/// Windows is true, and ToString of 0 may print any of the names that share it.
		/// </summary>
		public enum ImpersonationType { WINDOWS, SQL, NONE,
			// the configuration wizard's names: the site runs as its application pool's identity, or as the Windows account or SQL login given
			ApplicationPoolIdentity = NONE, Windows = WINDOWS, IntegratedAuth = WINDOWS, Custom = WINDOWS, SQLAuth = SQL }
		/// <summary>
		/// Returns the builder rather than a string, so callers can adjust it before reading
		/// ConnectionString.
		/// </summary>
		public SqlConnectionStringBuilder GetSQLConnectionStringBuilder()
		{
			var connectionStringBuilder = new SqlConnectionStringBuilder();
			connectionStringBuilder.DataSource = this.ServerInstance;

			// use SQL authentication?
			bool useSQLAuth;
			// Example: with IsDatabaseCreation true and an empty CreateDatabaseSQLUsername,
			// integrated security is used even if SQLUser is set. With it false and SQLUser "app",
			// UserID and Password come from SQLUser and SQLPassword.
			if (IsDatabaseCreation)
			{
				useSQLAuth = !string.IsNullOrEmpty(this.CreateDatabaseSQLUsername);
				if (useSQLAuth)
				{
					connectionStringBuilder.UserID = this.CreateDatabaseSQLUsername;
					connectionStringBuilder.Password = this.CreateDatabaseSQLPassword;
				}
			}
			else
			{
				useSQLAuth = !string.IsNullOrEmpty(this.SQLUser);
				if (useSQLAuth)
				{
					connectionStringBuilder.UserID = this.SQLUser;
					connectionStringBuilder.Password = this.SQLPassword;
				}
			}

			// Requests exactly one of SQL login or Windows integrated authentication, never both.
			connectionStringBuilder.IntegratedSecurity = !useSQLAuth;

			connectionStringBuilder.InitialCatalog = this.ASMDatabase;
			// Keeps the password out of ConnectionString once a connection built from this builder
			// is open.
			connectionStringBuilder.PersistSecurityInfo = false;

			connectionStringBuilder.ApplicationName = "BriveTor Configuration Wizard";
			// A fixed 15 seconds; the SQLTimeout setting is not used here.
			connectionStringBuilder.ConnectTimeout = 15;
			// With pooling off, each Close ends the physical connection, so the next open gets a
			// fresh one.
			connectionStringBuilder.Pooling = false;
			// Connections do not join an ambient System.Transactions transaction on their own.
			connectionStringBuilder.Enlist = false;

			return connectionStringBuilder;
		}
	}
}
