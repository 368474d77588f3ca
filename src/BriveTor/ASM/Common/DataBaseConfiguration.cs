/*
 * Holds a mostly read-only snapshot of one database connection's settings, copied field by field
 * from a DBConfig by Init. The DatabaseConfig constructor also keeps the create-database flag and
 * credentials. DatabaseConfiguration then runs Init a second time on a clone. When
 * IsDatabaseCreation is set, that clone's SQL user and password are swapped for the creation
 * credentials. ToDBConfig copies the snapshot back into a new DBConfig.
 */
using System;
using System.Data.SqlClient;

namespace BriveTor.ASM.Common
{
	/// <summary>
    /// Represents database server and properties.
	/// </summary>
	public class DBConfiguration
	{
		/// <summary>
		/// Leaves the create-database username and password null and IsDatabaseCreation false.
		/// </summary>
		public DBConfiguration(DBConfig cfg)
		{
			Init(cfg);
		}

		/// <summary>
		/// Overload resolution picks this constructor over the DBConfig one whenever the argument's
		/// static type is DatabaseConfig, including DatabaseConfiguration's base call.
		/// </summary>
		public DBConfiguration(DatabaseConfig cfg)
		{
			Init(cfg);
			_isDatabaseCreation=cfg.IsDatabaseCreation;
			_createDatabaseSQLUsername=cfg.CreateDatabaseSQLUsername;
			_createDatabaseSQLPassword=cfg.CreateDatabaseSQLPassword;
		}
		
		/// <summary>
		/// Overwrites every connection field, so the field initializers below (MSSQL, 60/600/6000)
		/// never survive construction, since both constructors call Init. It is protected so
		/// DatabaseConfiguration can call it again.
		/// </summary>
		protected void Init(DBConfig cfg)
		{
			_server_id=cfg.Id;
			_server_instance=cfg.ServerInstance;
			_server_type=cfg.ServerType;
			
			_sql_timeout=cfg.SQLTimeout;
			_sql_query_timeout=cfg.SQLQueryTimeout;
			_sql_long_running_timeout=cfg.SQLLongRunningTimeout;
			
			_sql_user=cfg.SQLUser;
			_sql_password=cfg.SQLPassword;
			
			_asm_database=cfg.ASMDatabase;
			_bulk_copy_timeout=cfg.BulkCopyTimeout;
			_qp_login_user=cfg.QueueProcessorLoginUser;
			_qp_login_password=cfg.QueueProcessorLoginPassword;
		}

		#region members
		DatabaseServerTypeEnum _server_type=DatabaseServerTypeEnum.MSSQL;
		public Guid ServerID { get { return _server_id; } set { _server_id = value; } }
		Guid _server_id;
		
		string _server_instance;
		/// <summary>
		/// Example: ServerInstance "srv\inst" and ASMDatabase "db1" give "srv\inst:db1", the same
		/// format as DBConfig.Identifier.
		/// </summary>
		public string Identifier { get { return _server_instance + ":" + _asm_database; } }
		public string ServerInstance { get { return _server_instance; } }
		public DatabaseServerTypeEnum ServerType { get { return _server_type; } }

		int _sql_timeout=60, _sql_query_timeout=600, _sql_long_running_timeout=6000;

		public int SQLTimeout { get { return _sql_timeout; } }
		public int SQLQueryTimeout { get { return _sql_query_timeout; } }
		public int SQLLongRunningTimeout { get { return _sql_long_running_timeout; } }

		string _sql_user, _sql_password;

		public string SQLUser { get { return _sql_user; } }
		public string SQLPassword { get { return _sql_password; } }

		string _asm_database;
		public string ASMDatabase { get { return _asm_database; } }
		
		int _bulk_copy_timeout;
		public int BulkCopyTimeout { get { return _bulk_copy_timeout; } }

		string _qp_login_user;
		public string QueuProcessorLoginUser { get { return _qp_login_user; } }
		
		string _qp_login_password;
		public string QueuProcessorLoginPassword { get { return _qp_login_password; } }
		
		string _createDatabaseSQLUsername = null;
		public string CreateDatabaseSQLUsername { get { return _createDatabaseSQLUsername; } set { _createDatabaseSQLUsername = value; } }
		string _createDatabaseSQLPassword = null;
		public string CreateDatabaseSQLPassword { get { return _createDatabaseSQLPassword; } set { _createDatabaseSQLPassword = value; } }
		bool _isDatabaseCreation = false;
		public bool IsDatabaseCreation { get { return _isDatabaseCreation; } set { _isDatabaseCreation = value; } }
		#endregion

		public enum DatabaseServerTypeEnum {
			Unknown,
			MSSQL,
			Oracle,
			MySQL
		};
		
		/// <summary>
		/// The create-database fields are not copied, and DefaultSchema comes from DBConfig's
		/// constructor as "dbo". After a DatabaseConfiguration built with IsDatabaseCreation set,
		/// SQLUser and SQLPassword here hold the creation credentials.
		/// </summary>
		public DBConfig ToDBConfig()
		{
			return new DBConfig{
				Id = ServerID,
				ServerInstance = _server_instance,
				ServerType = _server_type,
				ASMDatabase = _asm_database,
				BulkCopyTimeout = _bulk_copy_timeout,
				SQLLongRunningTimeout = _sql_long_running_timeout,
				SQLPassword = _sql_password,
				SQLQueryTimeout = _sql_query_timeout,
				SQLTimeout = _sql_timeout,
				SQLUser = _sql_user,
				QueueProcessorLoginUser = _qp_login_user,
				QueueProcessorLoginPassword = _qp_login_password
			};
		}
	}

    public class DatabaseConfiguration : DBConfiguration
	{
		public DatabaseConfiguration(DatabaseConfig cfg) : base(cfg)
		{
			// Cloning leaves the caller's cfg unchanged. MemberwiseClone also copies the
			// PropertyChanged field, so the setters below notify the original's subscribers, with
			// the clone as sender.
			DBConfig updatedCfg = cfg.ShallowClone();
			if (cfg.IsDatabaseCreation)
			{
				updatedCfg.SQLUser = cfg.CreateDatabaseSQLUsername;
				updatedCfg.SQLPassword = cfg.CreateDatabaseSQLPassword;
			}

			// This second Init replaces the credentials the base constructor set. The creation
			// flag and creation credentials copied there stay as they were.
			Init(updatedCfg);
		}
	}

}
