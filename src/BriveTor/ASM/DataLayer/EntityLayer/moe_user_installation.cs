/*
 * Maps rows of the moe_user_installation table to objects with Int64 ids, two Boolean flags and a
 * nullable Int64 status_id. Unlike entities keyed by an Int32, the 32-bit key_id throws and the
 * key is exposed through long_key_id as user_installation_id. The static constructor fixes the
 * script ids RetrieveAll uses to load its SQL text. ObjectFactory, BindParams, Marshal and
 * Unmarshal share the column order 0 to 6, so a column change must be made at the same position in
 * each. Hash builds a checksum string over the whole table from inline SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class moe_user_installation : Entity<moe_user_installation>
	{
		private Int64 m_user_installation_id;
		private Boolean m_denied;
		private Boolean m_direct;
		private Int64 m_entity_id;
		/// <summary>
		/// Null by default, so a new object holds a NULL status until status_id is set.
		/// </summary>
		private System.Nullable<Int64> m_status_id = null;
		private Int64 m_installation_id;
		private Int64 m_user_id;


		#region Region: Constructors, Factory and Query management
		/// <summary>
		/// Executes before any static member of this class is accessed, so RetrieveAll always reads
		/// RetrieveAllSQL already assigned; the numbers are script ids used with Namespace.
		/// </summary>
		static moe_user_installation()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 10289409;
			RetrieveSQL = 10289665;
			RetrieveAllSQL = 10289921;
			RetrieveByValAndSQL = 10289922;
			RetrieveByValOrSQL= 10289923;
			UpdateSQL = 10290177;
			DeleteSQL = 10290433;
		}

		public moe_user_installation()
		{
		}
		#endregion	// Query management
	  
		#region Region: Key
		/// <summary>
		/// Note: Key values on a single key case are signed, because MS SQL doesn't support unsigned
		/// SqlDbType. They are also 32 bit so that ASP.NET databinding doesn't crash on
		/// a 64 bit value.
		/// </summary>
		public override int key_id
		{
			// Both accessors throw NotSupportedException, so any caller that reads or writes
			// key_id on this type fails; code working with this entity has to use long_key_id.
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Note: Key values on a single key case are signed, because MS SQL doesn't support unsigned
		/// SqlDbType. They are also 32 bit so that ASP.NET databinding doesn't crash on
		/// a 64 bit value.
		/// </summary>
		public override Int64 long_key_id
		{
			// The key is the Int64 user_installation_id, set through the property so SetProp still
			// runs.
			get { return user_installation_id; }
			set { user_installation_id = value; }
		}
		#endregion	// Key

		#region Region: Properties
		[SqlField]
		public Int64 user_installation_id
		{
			get { return m_user_installation_id; }
			// Each setter stores the value, then calls SetProp with the column name; ObjectFactory
			// fills the object through these setters.
			set { m_user_installation_id = value; SetProp("user_installation_id"); }
		}

		[SqlField]
		public Boolean denied
		{
			get { return m_denied; }
			set { m_denied = value; SetProp("denied"); }
		}

		[SqlField]
		public Boolean direct
		{
			get { return m_direct; }
			set { m_direct = value; SetProp("direct"); }
		}

		[SqlField]
		public Int64 entity_id
		{
			get { return m_entity_id; }
			set { m_entity_id = value; SetProp("entity_id"); }
		}

		[SqlField]
		public System.Nullable<Int64> status_id
		{
			get { return m_status_id; }
			set { m_status_id = value; SetProp("status_id"); }
		}

		[SqlField]
		public Int64 installation_id
		{
			get { return m_installation_id; }
			set { m_installation_id = value; SetProp("installation_id"); }
		}

		[SqlField]
		public Int64 user_id
		{
			get { return m_user_id; }
			set { m_user_id = value; SetProp("user_id"); }
		}
		#endregion	// Properties

		#region Region: Getters, Updaters and Setters
		/// <summary>
		/// Each row's BINARY_CHECKSUM is cast to BIGINT and multiplied by 0x10000 before AVG, so
		/// the integer average keeps a fraction: checksums 7 and 8 give 458752 and 524288,
		/// averaging 491520 instead of a truncated 7.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmdText = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_user_installation] WITH (nolock)";
			aTran.Cmd.CommandText = cmdText;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			// An empty table averages to NULL, which comes back as DBNull; the method answers with
			// the string "null".
			if (ret == DBNull.Value)
			{
				return "null";
			}

			return (string)ret;
		}

		/// <summary>
		/// Reads columns by position in the order user_installation_id, denied, direct, entity_id,
		/// status_id, installation_id, user_id; every column except status_id is unboxed with no
		/// DBNull check, so those must be non-null values of exactly Int64 or Boolean.
		/// </summary>
		protected static moe_user_installation ObjectFactory(object[] aValues)
		{
			moe_user_installation tmp = new moe_user_installation();
			tmp.user_installation_id = (Int64)aValues[0];
			tmp.denied = (Boolean)aValues[1];
			tmp.direct = (Boolean)aValues[2];
			tmp.entity_id = (Int64)aValues[3];
			// Only status_id may be NULL; DBNull becomes an empty Nullable<Int64>, anything else
			// is unboxed as Int64.
			tmp.status_id = (aValues[4] != DBNull.Value) ? new System.Nullable<Int64>((Int64)aValues[4]) : null;
			tmp.installation_id = (Int64)aValues[5];
			tmp.user_id = (Int64)aValues[6];
			return tmp;
		}

		/// <summary>
		/// All seven parameters are fixed-width Int64 or Boolean values, so each one passes size 0.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@user_installation_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@denied", System.Data.DbType.Boolean, 0);
			BindParam(aTran, "@direct", System.Data.DbType.Boolean, 0);
			BindParam(aTran, "@entity_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@status_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@installation_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@user_id", System.Data.DbType.Int64, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, user_installation_id);
			Marshal(aTran, 1, denied);
			Marshal(aTran, 2, direct);
			Marshal(aTran, 3, entity_id);
			// status_id goes through as a Nullable<Int64>, so an empty value reaches Marshal as
			// null.
			Marshal(aTran, 4, status_id);
			Marshal(aTran, 5, installation_id);
			Marshal(aTran, 6, user_id);
		}

		/// <summary>
		/// Writes the fields directly by ref, so unlike ObjectFactory none of these assignments
		/// calls SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_user_installation_id, 0);
			Unmarshal(aTran, ref m_denied, 1);
			Unmarshal(aTran, ref m_direct, 2);
			Unmarshal(aTran, ref m_entity_id, 3);
			Unmarshal(aTran, ref m_status_id, 4);
			Unmarshal(aTran, ref m_installation_id, 5);
			Unmarshal(aTran, ref m_user_id, 6);
		}


		#endregion	// Getters and setters

		#region Query Retrieve

		/// <summary>
		/// Swaps in a new command from the provider factory on aTran and binds no parameters before
		/// the script runs.
		/// </summary>
		public static moe_user_installation[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			// Execute and construct an array of objects
			return ExecuteAndConstructArray(aTran);
		}
		#endregion	// Query Retrieve        
	}
}
