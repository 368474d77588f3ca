/*
 * Maps rows of the db_version table to objects and back; each row holds an install date, four
 * version parts, release notes and an upgrade date. ObjectFactory, Marshal, Unmarshal and
 * BindParams share the column order 0 to 7. Besides RetrieveAll and Hash, Current loads the row
 * with the highest version_id, and CompareVersion passes four version parts to the database
 * function db_compare_version and returns its integer result. Each query method places its command
 * on the transaction's Cmd before running it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class db_version : Entity<db_version>
	{
		/// <summary>
		/// Sets the script keys used with SqlScripts for this type; RetrieveAll reads
		/// RetrieveAllSQL from here.
		/// </summary>
		static db_version()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x690101;
			RetrieveSQL = 0x690201;
			RetrieveAllSQL = 0x690301;
			RetrieveByValAndSQL = 0x690302;
			RetrieveByValOrSQL = 0x690303;
			UpdateSQL = 0x690401;
			DeleteSQL = 0x690501;
		}
		
		#region Code Factory Generated Code
		
		/// <summary>
		/// key_id forwards to version_id, so base-class key handling goes through version_id and
		/// its SetProp call.
		/// </summary>
		public override int key_id
		{
			set { this.version_id = value;}
			get { return this.version_id;}
		}
		private int m_version_id;
		[SqlField]
		public int version_id
		{
			set { m_version_id = value; SetProp("version_id");}
			get { return m_version_id;}
		}
		private DateTime m_installed_date = DateTime.Now.ToUniversalTime();
		[SqlField]
		public DateTime installed_date
		{
			set { m_installed_date = value; SetProp("installed_date");}
			get { return m_installed_date;}
		}
		private int m_major;
		[SqlField]
		public int major
		{
			set { m_major = value; SetProp("major");}
			get { return m_major;}
		}
		private int m_minor;
		[SqlField]
		public int minor
		{
			set { m_minor = value; SetProp("minor");}
			get { return m_minor;}
		}
		private int m_build;
		[SqlField]
		public int build
		{
			set { m_build = value; SetProp("build");}
			get { return m_build;}
		}
		private int m_revision;
		[SqlField]
		public int revision
		{
			set { m_revision = value; SetProp("revision");}
			get { return m_revision;}
		}
		private string m_release_notes;
		[SqlField]
		public string release_notes
		{
			set { m_release_notes = value; SetProp("release_notes");}
			get { return m_release_notes;}
		}
		/// <summary>
		/// upgrade_date is nullable but starts at the current UTC time. ObjectFactory sets it to
		/// null only when the column is DBNull.
		/// </summary>
		private DateTime? m_upgrade_date = DateTime.Now.ToUniversalTime();
		[SqlField]
		public DateTime? upgrade_date
		{
			set { m_upgrade_date = value; SetProp("upgrade_date");}
			get { return m_upgrade_date;}
		}
		public db_version() {}
		
		#region Static Helpers

		/**
		* Retrieves a hash of the database state.
		*/
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// If the table is empty, AVG yields NULL and the text "null" is returned. WITH
			// (nolock) means uncommitted rows can affect the value.
			string lSelect = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_version] WITH (nolock)";
			
			aTran.Cmd.CommandText = lSelect;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object lRes = aTran.Cmd.ExecuteScalar();
			
			if ( lRes == System.DBNull.Value )
			{
				return "null";
			}
			else
			{
				return (string)lRes;
			}
		}

		/**
		* Creates a db_version from an array of type object[] whose
		* elements correspond to the fields of the db_version database 
		* table.
		*
		*	@param aValues - reference to array containing data
		* 	@return db_version - reference to newly created completely 
		*		populated object
		*/
		protected static db_version ObjectFactory(object[] aValues)
		{
			// Only upgrade_date is checked for DBNull. A NULL release_notes, or a NULL in any
			// other column, makes its cast throw InvalidCastException.
			return new db_version
			{
				version_id = (int)aValues[0],
				installed_date = (DateTime)aValues[1],
				major = (int)aValues[2],
				minor = (int)aValues[3],
				build = (int)aValues[4],
				revision = (int)aValues[5],
				release_notes = (string)aValues[6],
				upgrade_date = (aValues[7] != System.DBNull.Value) ? (DateTime?)aValues[7] : null
			};
		}
		
		/**
		 * Binds params up for use with a query
		*/
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@version_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@installed_date", DbType.DateTime, 0 );
			EntityBase.BindParam( aTran, "@major", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@minor", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@build", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@revision", DbType.Int32, 0 );
			// release_notes gets Int32.MaxValue as its size, unlike the fixed lengths used for
			// strings in the other entities.
			EntityBase.BindParam( aTran, "@release_notes", DbType.String, Int32.MaxValue );
			EntityBase.BindParam( aTran, "@upgrade_date", DbType.DateTime, 0 );
		}
		#endregion
		
		#region Transaction and Marshal/Unmarshal Management
		
		/// <summary>
		/// Writes the fields at ordinals 0 to 7, which must match BindParams and ObjectFactory.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			this.Marshal(aTran,  0, this.version_id);			
			this.Marshal(aTran,  1, this.installed_date);			
			this.Marshal(aTran,  2, this.major);			
			this.Marshal(aTran,  3, this.minor);			
			this.Marshal(aTran,  4, this.build);			
			this.Marshal(aTran,  5, this.revision);			
			this.Marshal(aTran,  6, this.release_notes);			
			this.Marshal(aTran,  7, this.upgrade_date);			
		}
		protected override void Unmarshal(Transaction aTran)
		{
			this.Unmarshal(aTran,  ref m_version_id,  0);
			this.Unmarshal(aTran,  ref m_installed_date,  1);
			this.Unmarshal(aTran,  ref m_major,  2);
			this.Unmarshal(aTran,  ref m_minor,  3);
			this.Unmarshal(aTran,  ref m_build,  4);
			this.Unmarshal(aTran,  ref m_revision,  5);
			this.Unmarshal(aTran,  ref m_release_notes,  6);
			this.Unmarshal(aTran,  ref m_upgrade_date,  7);
		}
		#endregion
		
		#endregion
		#region Publicly Available Off-The-Shelf Manipulation APIs
	
		/**
		 * Execute the RetrieveAll script and call the object factory.
		*/
		public static db_version[] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd and loads the script stored under RetrieveAllSQL;
			// ExecuteAndConstructArray turns each row into a db_version.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	
	
		#endregion
		#region DbVersion Upgrade API Code

		public int CompareVersion(Transaction aTran, int aMajor, int aMinor, int aBuild, int aRevision)
		{
			// A new command is created before the parameters are bound, so they attach to this
			// command and not to one left from an earlier call.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = "SELECT [dbo].[db_compare_version]( @major, @minor, @build, @revision )";
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			
			EntityBase.BindParamValue( aTran, "@major", DbType.Int32, 0, aMajor );
			EntityBase.BindParamValue( aTran, "@minor", DbType.Int32, 0, aMinor );
			EntityBase.BindParamValue( aTran, "@build", DbType.Int32, 0, aBuild );
			EntityBase.BindParamValue( aTran, "@revision", DbType.Int32, 0, aRevision );
			
			// Runs through DbReliableExecutor, unlike Hash, which calls ExecuteScalar on the
			// command directly. The result is cast straight to int, so a NULL result throws.
			int lRes = (int)DbReliableExecutor.ExecuteScalar(aTran);
			
			return lRes;
		}
		
		/// <summary>
		/// Takes the row with the highest version_id as the current one. The column list follows
		/// ObjectFactory's order 0 to 7.
		/// </summary>
		public static db_version Current(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = 
@"SELECT TOP 1 [version_id], [installed_date], [major], [minor], [build], [revision], [release_notes], [upgrade_date] 
                                      FROM db_version
                                      ORDER BY [version_id] DESC";
            
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			// Reads element [0] of the array, so the table must hold at least one row for this to
			// succeed.
			return ExecuteAndConstructArray(aTran)[0];
		}
		#endregion
	}
}
