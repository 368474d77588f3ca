/*
 * Wraps one database connection and at most one open transaction, building the connection string
 * from a DBConfiguration at construction. BeginTran opens the connection, runs session settings
 * and starts the transaction. Commands assigned through Cmd, or made by CreateCommand, are bound
 * to that connection, a configured timeout and the current transaction. CommitTran or RollbackTran
 * ends the transaction and closes the connection again, so each begin/end pair reopens it. Dispose
 * rolls back a transaction that is still open, and ProviderFactory accepts only the MSSQL server
 * type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal ;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
	public class Transaction : IDisposable
	{
		private System.Data.Common.DbConnection mCnx = null ;
		private System.Data.Common.DbTransaction mTran = null ;
		private System.Data.Common.DbCommand mCmd = null ;
		private BriveTor.ASM.Common.DBConfiguration _db_cfg = null ;
		/// <summary>
		/// True only between a successful BeginTran and the next CommitTran or RollbackTran; it
		/// blocks a second BeginTran and tells Dispose whether to roll back.
		/// </summary>
		private bool mBegun ;
		private string mHostname ;
		private BriveTor.ASM.Common.DBConfiguration.DatabaseServerTypeEnum mDBType ;
		private bool mDisposed ;
		private System.Data.Common.DbProviderFactory mProviderFactory ;
		/// <summary>
		/// Set by BeginTran; the Cmd setter uses it to pick SQLLongRunningTimeout or
		/// SQLQueryTimeout.
		/// </summary>
		private bool _long_running ;


		/// <summary>
		/// Copies the server type, connection string and configuration from another instance but
		/// creates its own connection, with no transaction and no command. mDBType is assigned
		/// first because ProviderFactory switches on it.
		/// </summary>
		public Transaction( Transaction that )
		{
			mDBType = that.mDBType ;
			mCnx = ProviderFactory.CreateConnection() ;
			mCnx.ConnectionString = that.mCnx.ConnectionString ;
			_db_cfg = that._db_cfg ;
		}
		/// <summary>
		/// Uses the CreateDatabaseSQL credentials when IsDatabaseCreation is set, otherwise SQLUser
		/// and SQLPassword. A null or empty user name turns on Integrated Security and leaves User
		/// ID and Password out, so SQLUser "" gives Integrated Security=True.
		/// </summary>
		public Transaction( DBConfiguration db_cfg )
		{
			_db_cfg = db_cfg ;
			// Must be set before ProviderFactory is first read on the next line; any type other
			// than MSSQL throws NotSupportedException there.
			mDBType = db_cfg.ServerType ;
			mCnx = ProviderFactory.CreateConnection() ;
			System.Data.Common.DbConnectionStringBuilder lConnectionStringBuilder = ProviderFactory.CreateConnectionStringBuilder() ;
			lConnectionStringBuilder["Data Source"] = db_cfg.ServerInstance ;
			lConnectionStringBuilder["Initial Catalog"] = db_cfg.ASMDatabase ;
            lConnectionStringBuilder["Persist Security Info"]=true;

			bool NTAuthentication = false;
			if (db_cfg.IsDatabaseCreation) 
			{ 
				NTAuthentication = string.IsNullOrEmpty(db_cfg.CreateDatabaseSQLUsername); 
				if (!NTAuthentication)
				{
					lConnectionStringBuilder["User ID"] = db_cfg.CreateDatabaseSQLUsername; 
					lConnectionStringBuilder["Password"] = db_cfg.CreateDatabaseSQLPassword; 
				}
			}
			else
			{
				NTAuthentication = string.IsNullOrEmpty(db_cfg.SQLUser); 
				if (!NTAuthentication) 
				{
					lConnectionStringBuilder["User ID"] = db_cfg.SQLUser; 
					lConnectionStringBuilder["Password"] = db_cfg.SQLPassword; 
				}
			}

			lConnectionStringBuilder["Integrated Security"] = NTAuthentication ; 
			lConnectionStringBuilder["Connect Timeout"] = db_cfg.SQLTimeout ;
			if ( lConnectionStringBuilder.ContainsKey( "Asynchronous Processing" ) ) // Mono's SqlClient has no such keyword (and needs none)
				lConnectionStringBuilder["Asynchronous Processing"] = true ;
			mCnx.ConnectionString = lConnectionStringBuilder.ConnectionString ;
		}


		/// <summary>
		/// Passes false, so the finalizer only sets mDisposed and never touches the connection.
		/// </summary>
		~Transaction( )
		{
			Dispose (false);
		}


		public DBConfiguration DBConfiguration
		{
			get { return _db_cfg ; }
		}
		public SqlTransaction SqlTransaction
		{
			get { return (SqlTransaction) mTran ; }
		}
		public void Dispose()
		{
			Dispose (true);
		}

		/// <summary>
		/// Every exception is swallowed, so Dispose never throws, even when the rollback fails. The
		/// rollback and the connection disposal happen only on an explicit Dispose call.
		/// </summary>
		protected virtual void Dispose( bool aUserInvoked )
		{
			try
			{
				if (!mDisposed)
				{  
					if (aUserInvoked)
					{
						if (mCnx != null)
						{
							if (mBegun)
								RollbackTran () ;
							mCnx.Dispose () ;
						}
						mCnx = null ;
					}//if (aUserInvoked==true)
					mDisposed = true;
				}
			}
			catch( Exception ) {}
		}

		/// <summary>
		/// Double-checked creation under lock(this), the same lock that the transaction methods and
		/// the Cmd setter take.
		/// </summary>
		public System.Data.Common.DbProviderFactory ProviderFactory
		{
			get
			{
				if ( mProviderFactory == null  )
				{
					lock (this)
					{
						if ( mProviderFactory == null )
						{
							string lProviderTypeString = null ;
							switch ( mDBType )
							{
								case DBConfiguration.DatabaseServerTypeEnum.MSSQL:
									lProviderTypeString = "System.Data.SqlClient" ;
									break;
								default:
									throw new NotSupportedException("Only MSSQL DBs are supported currently") ;
							}

							mProviderFactory = System.Data.Common.DbProviderFactories.GetFactory( lProviderTypeString ) ;
						}
					}
				}
				return mProviderFactory ;
			}
		}

		/// <summary>
		/// Returns the existing connection. If mCnx is null, as after Dispose, it builds a new one
		/// that uses integrated security unless both SQLUser and SQLPassword are non-empty; in that
		/// case the values are passed through TokenStore.Decrypt first.
		/// </summary>
		public System.Data.Common.DbConnection Cnx
		{
			get	
			{
				if  (mCnx == null  )
				{
                    lock(this)
                    {
                        if  (mCnx==null  )
                        {
						mCnx = ProviderFactory.CreateConnection() ;
						System.Data.Common.DbConnectionStringBuilder lConnectionStringBuilder = ProviderFactory.CreateConnectionStringBuilder() ;
						lConnectionStringBuilder["Data Source"] = mHostname ;
						lConnectionStringBuilder["Initial Catalog"] = _db_cfg.ASMDatabase ;
						lConnectionStringBuilder["Integrated Security"] = true ;
						lConnectionStringBuilder["Connect Timeout"] = _db_cfg.SQLTimeout ;
						lConnectionStringBuilder["Asynchronous Processing"] = true ;
						lConnectionStringBuilder["Persist Security Info"]=true ;

						if ( !string.IsNullOrEmpty( _db_cfg.SQLUser ) && 
							 !string.IsNullOrEmpty( _db_cfg.SQLPassword ) )
						{
							lConnectionStringBuilder["Integrated Security"] = false ;
							lConnectionStringBuilder["User ID"] = TokenStore.Decrypt( _db_cfg.SQLUser ) ;
							lConnectionStringBuilder["Password"] = TokenStore.Decrypt( _db_cfg.SQLPassword ) ;


						}

						mCnx.ConnectionString = lConnectionStringBuilder.ConnectionString ;
					}
				} 
                    }
				return mCnx ; 
			}
		}

		public System.Data.Common.DbTransaction Tran
		{ get { return mTran ; } }

		public System.Data.Common.DbCommand Cmd
		{
			get { return mCmd ; }
			// Binds the command to Cnx, applies the timeout chosen by _long_running, forces text
			// mode and attaches Tran. Tran is null before BeginTran, so a command assigned earlier
			// carries no transaction. Assigning null only clears the field.
			set	
			{ 
				lock (this) 
				{
					mCmd = value ; 
					if ( mCmd != null )
					{

						mCmd.Connection = Cnx ;

						if ( _long_running )
						{
							mCmd.CommandTimeout = _db_cfg.SQLLongRunningTimeout ;
						}
						else
						{
							mCmd.CommandTimeout = _db_cfg.SQLQueryTimeout ;
						}

						mCmd.CommandType = CommandType.Text ;
						mCmd.Transaction = Tran ;

					}	
				}
			}
		}


		/// <summary>
		/// Goes through the Cmd setter, so the new command gets its connection, timeout and
		/// transaction, and it replaces any command held before.
		/// </summary>
		public System.Data.Common.DbCommand CreateCommand()
		{
			Cmd = Cnx.CreateCommand() ;
			Cmd.CommandType = CommandType.Text;
			return Cmd;
		}

		/// <summary>
		/// Requires no open transaction and a closed connection, and throws DBConcurrencyException
		/// otherwise. The session settings run on the opened connection before the transaction
		/// starts. Afterwards Cmd is still the settings command, now carrying the transaction.
		/// </summary>
		public void BeginTran( bool long_running )
		{
			lock(this)
			{
				// Stored before the checks, so even a call that throws changes the timeout that
				// later commands receive.
				_long_running = long_running ;
				if  (mBegun ) 
					throw new DBConcurrencyException ( "Only one Transaction is supported (you've done two BeginTran()s on the same transaction object without a Commit/Rollback between)" );
				if ( Cnx.State != ConnectionState.Closed )
					throw new DBConcurrencyException ( "Connection must be closed (this is an internal library problem)" );
				try
				{
					Cnx.Open() ;
					System.Data.Common.DbCommand lSetIsolationLevelCommand = null ;
					{
						lSetIsolationLevelCommand = CreateCommand() ;
						lSetIsolationLevelCommand.Connection = mCnx ;
						lSetIsolationLevelCommand.CommandText = "SET TRANSACTION ISOLATION LEVEL READ COMMITTED ; SET ARITHABORT ON ; SET DATEFORMAT YMD ;" ;
						lSetIsolationLevelCommand.CommandType = CommandType.Text ;
						lSetIsolationLevelCommand.ExecuteNonQuery () ;
					}

					mTran = Cmd.Transaction = Cnx.BeginTransaction () ;
					mBegun = true ;
				}
				catch ( Exception ex )
				{
					// Logs the connection string with Password removed, plus the current Windows
					// account name and the exception details, then rethrows.
					System.Data.Common.DbConnectionStringBuilder lLogConnectionStringBuilder = ProviderFactory.CreateConnectionStringBuilder() ;
					lLogConnectionStringBuilder.ConnectionString = Cnx.ConnectionString ;
					lLogConnectionStringBuilder.Remove( "Password" ) ;
                    Logger.Fatal("Failed to connect to database server specified in connection string [{0}] as NT Logon [{1}]", lLogConnectionStringBuilder.ConnectionString, WindowsIdentity.GetCurrent().Name);
					Logger.Fatal( "Exception [{0}] at stack [{1}]", ex.Message, ex.StackTrace);
					throw ex;
				}
			}
		}

		public void CommitTran()
		{
			lock (this)
			{
				// Does nothing when no transaction is open. If Commit throws, mBegun stays true,
				// so a later RollbackTran or Dispose still attempts a rollback.
				if  (mBegun ) 
				{
					Tran.Commit() ;
					mBegun = false ;
					mTran = null ;
					// Closing here lets the next BeginTran pass its closed-connection check.
					Cnx.Close () ;
				}
			}
		}

		public void RollbackTran()
		{
			lock (this) 
			{
				// Does nothing unless a transaction was begun; in every other case it always
				// closes the connection.
				if  (mBegun ) 
				{
					if ( mTran != null )
					{
						mTran.Rollback() ;
						mTran = null ;
					}
					mBegun = false ;
					Cnx.Close () ;
				}
			}
		}
	}
}
