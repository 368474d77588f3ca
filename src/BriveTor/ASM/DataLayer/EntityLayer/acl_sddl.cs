/*
 * Represents a row of acl_sddl with three columns: the long key sddl_id and the strings sid_key
 * and sddl. It follows the same pattern as the other ACL entities: setters report through SetProp,
 * script keys are set statically, and values move by position 0 to 2 in ObjectFactory, Marshal and
 * Unmarshal. Hash fingerprints the table on the server.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[System.Serializable] public class acl_sddl : Entity<acl_sddl>
	{
		// member variables

		#region Member Variables
		
		private long			m_sddl_id;
		private string			m_sid_key;
		private string			m_sddl;

		#endregion

		// sql strings

		#region SQL Strings

		static acl_sddl()
		{
			// Ensures Namespace and the script keys are in place before RetrieveAll reads
			// RetrieveAllSQL.
			acl_sddl.Namespace = SqlScripts.BriveTorNamespace;

			acl_sddl.CreateSQL = 262401;
			acl_sddl.RetrieveSQL = 262657;
			acl_sddl.RetrieveAllSQL = 262913;
			acl_sddl.RetrieveByValAndSQL = 262914;
			acl_sddl.RetrieveByValOrSQL = 262915;
			acl_sddl.UpdateSQL = 263169;
			acl_sddl.DeleteSQL = 263425;
		}

		#endregion

		// entity properties

		#region Entity Properties

		public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		/// <summary>
		/// Reads and writes sddl_id; key_id is refused with NotSupportedException.
		/// </summary>
		public override long long_key_id { get { return sddl_id; } set { sddl_id = value; } }

		[SqlField]
		public long sddl_id
		{
			get { return m_sddl_id; }
			set	{ m_sddl_id = value; SetProp("sddl_id");	}
		}
		[SqlField]
		public string sid_key
		{
			get { return m_sid_key; }
			set	{ m_sid_key = value; SetProp("sid_key");	}
		}
		[SqlField]
		public string sddl
		{
			get { return m_sddl; }
			set	{ m_sddl = value; SetProp("sddl");	}
		}

		#endregion

		// constructors

		#region Constructors

		public acl_sddl()
		{
		}

		#endregion

		// hash function

		#region Hash

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// Averaging BINARY_CHECKSUM values scaled by 0x10000 gives an order-independent
			// fingerprint that keeps fractional detail, for example checksums 2 and 3 give 163840
			// rather than 2.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[acl_sddl] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object hash = aTran.Cmd.ExecuteScalar();

			// An empty table returns "null".
			return (DBNull.Value == hash) ? "null" : (string) hash;
		}

		#endregion

		// helpers

		#region Static Helpers

		protected static acl_sddl ObjectFactory(object[] aValues)
		{
			// Position 0 must hold a boxed long and positions 1 and 2 strings. A DBNull in the key
			// slot makes the cast throw, though a null reference is accepted for the strings.
			return new acl_sddl()
			{
                sddl_id = (long)aValues[0],
                sid_key = (string)aValues[1],
                sddl = (string)aValues[2]
            };
		}

		protected static void BindParams(Transaction aTran)
		{
			// sid_key is declared with size 500 and sddl with 3000.
			EntityBase.BindParam(aTran, "@sddl_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@sid_key", DbType.String, 500);
			EntityBase.BindParam(aTran, "@sddl", DbType.String, 3000);
		}

		#endregion

		// marshal/unmarshal

		#region Marshal/Unmarshal

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, sddl_id);
			base.Marshal(aTran, 1, sid_key);
			base.Marshal(aTran, 2, sddl);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes the backing fields by ref, so loading does not call SetProp.
			base.Unmarshal(aTran, ref m_sddl_id, 0);
			base.Unmarshal(aTran, ref m_sid_key, 1);
			base.Unmarshal(aTran, ref m_sddl, 2);
		}

		#endregion

		//	retrieve all (array)

		#region RA

		public static acl_sddl[] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd with a new command holding the RetrieveAll script text.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}	

		#endregion
	}
}
