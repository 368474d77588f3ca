/*
 * Maps rows of the prod_task_status lookup table, each a numeric id and a status name, to objects,
 * with the same script ids, positional marshalling and table hash as the other entities. It also
 * caches, per database configuration, the ids of six known status names. Callers can then ask
 * Queued, Running, Failed and the rest for a status id without querying each time.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;
	using BriveTor.ASM.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[System.Serializable]

	public class prod_task_status : Entity <prod_task_status>
	{
		#region membervars	
		int m_task_status_id;
		string m_task_status;
		#endregion
		#region ctor
		static prod_task_status()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20185345;
			RetrieveSQL = 20185601;
			RetrieveAllSQL = 20185857;
			RetrieveByValAndSQL = 20185858;
			RetrieveByValOrSQL = 20185859;
			UpdateSQL = 20186113;
			DeleteSQL = 20186369;
		}
	
		#endregion
		#region properties
		public override int key_id
		{
			get
			{
				return task_status_id;
			}
			set
			{
				task_status_id = value;
			}
		}

		[SqlField]
		public int task_status_id
		{
			get
			{
				return m_task_status_id;
			}
			set
			{
				m_task_status_id = value;
				SetProp("task_status_id");
			}
		}

		[SqlField]
		public string task_status
		{
			get
			{
				return m_task_status;
			}
			set
			{
				m_task_status = value;
				SetProp("task_status");
			}
		}

		#endregion
		#region methods
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_task_status] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lRes = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == lRes )
				return "null";
			else
				return (string)lRes;

		}

		// Construct an object from values retrieved from the DB
		protected static prod_task_status ObjectFactory( object[] aValues)
		{
			prod_task_status lReturnValue = new prod_task_status();
			// Column 0 is the id and column 1 the name; a NULL name fails the string cast.
			lReturnValue.task_status_id = (int)aValues[ 0 ];
			lReturnValue.task_status = (string)aValues[ 1 ];
			return lReturnValue;
		}

		// Bin incoming parameters to the local data members
		protected static void BindParams( Transaction aTran )
		{

			EntityBase.BindParam( aTran, "@task_status_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@task_status", DbType.String, 128);
		}

		// Copy from local data members into SQL parameters

		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, task_status_id);
			base.Marshal( aTran, 1, task_status);
		}

		// Copy from sql to class members
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref m_task_status_id, 0);
			base.Unmarshal( aTran, ref m_task_status, 1);
		}

 
		public static prod_task_status[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );	

		}
		#endregion


		#region Constants
		/// <summary>
		/// Holds one Constants object per DBConfiguration, filled by GetConstants and shared by
		/// every caller using that configuration.
		/// </summary>
		private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();
		internal class Constants
		{
			/// <summary>
			/// Each field holds the id of one status name, or 0 if the table had no row with that
			/// name when it was loaded.
			/// </summary>
			public int mQueued;
			public int mPaused;
			public int mRunning;
			public int mCancelled;
			public int mFailed;
			public int mCompleted;
		}
		/// <summary>
		/// The outer lock on _constants serializes all lookups. On a miss the cache is checked
		/// again, the whole table is read, each known name is mapped to its id and the result is
		/// stored. Later calls for the same configuration return the stored object without
		/// querying, and this method never reloads it.
		/// </summary>
		internal static Constants GetConstants( Transaction aTran )
		{
			lock ( _constants )
			{
				Constants constants;
				if ( !_constants.TryGetData( aTran.DBConfiguration, out constants ) )
				{
					lock ( typeof ( asm_manifest_type ) )
					{
						if ( !_constants.TryGetData( aTran.DBConfiguration, out constants ) )
						{
							constants = new Constants();
							prod_task_status[] rats = RetrieveAll(aTran);
							foreach(prod_task_status rat in rats)
							{
								// Names are compared with String.CompareTo, which is
								// culture-sensitive and case-sensitive, so "failed" sets nothing.
								// Unknown names are ignored, and a name that appears twice keeps
								// the id of its later row.
								if(rat.task_status.CompareTo("QUEUED") == 0)
									constants.mQueued = rat.task_status_id;
								else if(rat.task_status.CompareTo("PAUSED") == 0)
									constants.mPaused = rat.task_status_id;
								else if(rat.task_status.CompareTo("RUNNING") == 0)
									constants.mRunning = rat.task_status_id;
								else if(rat.task_status.CompareTo("CANCELLED") == 0)
									constants.mCancelled = rat.task_status_id;
								else if(rat.task_status.CompareTo("FAILED") == 0)
									constants.mFailed = rat.task_status_id;
								else if(rat.task_status.CompareTo("COMPLETED") == 0)
									constants.mCompleted = rat.task_status_id;
							}
							_constants.SetData( aTran.DBConfiguration, constants , false );
						}
					}
				}
				return constants;
			}
		}

		/// <summary>
		/// Each accessor returns the cached id, loading the table on first use for aTran's
		/// configuration; 0 means the status name was not found.
		/// </summary>
		public static int Queued( Transaction aTran )
		{
			return GetConstants( aTran ).mQueued;
		}
		public static int Paused( Transaction aTran )
		{
			return GetConstants( aTran ).mPaused;
		}
		public static int Running( Transaction aTran )
		{
			return GetConstants( aTran ).mRunning;
		}
		public static int Cancelled( Transaction aTran )
		{
			return GetConstants( aTran ).mCancelled;
		}
		public static int Failed( Transaction aTran )
		{
			return GetConstants( aTran ).mFailed;
		}
		public static int Completed( Transaction aTran )
		{
			return GetConstants( aTran ).mCompleted;
		}
		#endregion
	}
}
