/*
 * Represents one row of the acl_file table, holding seven columns in fields exposed through
 * [SqlField] properties that call SetProp when assigned. The static constructor registers the
 * script keys, which RetrieveAll passes with Namespace to fetch SQL text. ObjectFactory,
 * BindParams, Marshal and Unmarshal must agree on a single positional order, from file_id through
 * error. Hash returns a server-side fingerprint of all rows.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[System.Serializable] public class acl_file : Entity<acl_file>
	{
		// member variables

		#region Member Variables
		
		private long			m_file_id;
		/// <summary>
		/// Backing fields for the columns; Unmarshal writes them by ref, bypassing SetProp.
		/// </summary>
		private int				m_session_id;
		private string			m_path;
		private long			m_pre_sddl_id;
		private long			m_post_sddl_id;
		private bool			m_pre_is_parent;
		private bool			m_error;

		#endregion

		// sql strings

		#region SQL Strings

		static acl_file()
		{
			// These assignments finish before any static member of acl_file is first used,
			// including RetrieveAll.
			acl_file.Namespace = SqlScripts.BriveTorNamespace;

			acl_file.CreateSQL = 131329;
			acl_file.RetrieveSQL = 131585;
			acl_file.RetrieveAllSQL = 131841;
			acl_file.RetrieveByValAndSQL = 131842;
			acl_file.RetrieveByValOrSQL = 131843;
			acl_file.UpdateSQL = 132097;
			acl_file.DeleteSQL = 132353;
		}

		#endregion

		// entity properties

		#region Entity Properties

		public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		/// <summary>
		/// key_id always throws, so callers must identify a row through this long key, which maps
		/// to file_id.
		/// </summary>
		public override long long_key_id { get { return file_id; } set { file_id = value; } }

		[SqlField]
		public long file_id
		{
			get { return m_file_id; }
			// The setter calls SetProp even when the new value equals the old one.
			set	{ m_file_id = value; SetProp("file_id");	}
		}
		[SqlField]
		public int session_id
		{
			get { return m_session_id; }
			set	{ m_session_id = value; SetProp("session_id");	}
		}
		[SqlField]
		public string path
		{
			get { return m_path; }
			set	{ m_path = value; SetProp("path");	}
		}
		[SqlField]
		public long pre_sddl_id
		{
			get { return m_pre_sddl_id; }
			set	{ m_pre_sddl_id = value; SetProp("pre_sddl_id");	}
		}
		[SqlField]
		public long post_sddl_id
		{
			get { return m_post_sddl_id; }
			set	{ m_post_sddl_id = value; SetProp("post_sddl_id");	}
		}
		[SqlField]
		public bool pre_is_parent
		{
			get { return m_pre_is_parent; }
			set	{ m_pre_is_parent = value; SetProp("pre_is_parent");	}
		}
		[SqlField]
		public bool error
		{
			get { return m_error; }
			set	{ m_error = value; SetProp("error");	}
		}

		#endregion

		// constructors

		#region Constructors

		public acl_file()
		{
		}

		#endregion

		// hash function

		#region Hash

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// Scaling each BIGINT checksum by 0x10000 before averaging keeps sub-integer
			// precision: checksums 4 and 7 average to (262144 + 458752) / 2 = 360448, not the
			// truncated 5. The result is independent of row order.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[acl_file] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object hash = aTran.Cmd.ExecuteScalar();

			// An empty table gives DBNull, reported as the string "null".
			return (DBNull.Value == hash) ? "null" : (string) hash;
		}

		#endregion

		// helpers

		#region Static Helpers

		protected static acl_file ObjectFactory(object[] aValues)
		{
			// The index order must match Marshal's ordinals. Unboxing casts throw
			// InvalidCastException on DBNull or a mismatched numeric type.
			return new acl_file()
			{
                file_id = (long)aValues[0],
                session_id = (int)aValues[1],
                path = (string)aValues[2],
                pre_sddl_id = (long)aValues[3],
                post_sddl_id = (long)aValues[4],
                pre_is_parent = (bool)aValues[5],
                error = (bool)aValues[6]
            };
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@file_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@session_id", DbType.Int32, 0);
			// Only path gets a declared size (500); the other parameters pass 0.
			EntityBase.BindParam(aTran, "@path", DbType.String, 500);
			EntityBase.BindParam(aTran, "@pre_sddl_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@post_sddl_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@pre_is_parent", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@error", DbType.Boolean, 0);
		}

		#endregion

		// marshal/unmarshal

		#region Marshal/Unmarshal

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, file_id);
			base.Marshal(aTran, 1, session_id);
			base.Marshal(aTran, 2, path);
			base.Marshal(aTran, 3, pre_sddl_id);
			base.Marshal(aTran, 4, post_sddl_id);
			base.Marshal(aTran, 5, pre_is_parent);
			base.Marshal(aTran, 6, error);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_file_id, 0);
			base.Unmarshal(aTran, ref m_session_id, 1);
			base.Unmarshal(aTran, ref m_path, 2);
			base.Unmarshal(aTran, ref m_pre_sddl_id, 3);
			base.Unmarshal(aTran, ref m_post_sddl_id, 4);
			base.Unmarshal(aTran, ref m_pre_is_parent, 5);
			base.Unmarshal(aTran, ref m_error, 6);
		}

		#endregion

		//	retrieve all (array)

		#region RA

		public static acl_file[] RetrieveAll(Transaction aTran)
		{
			// This overwrites aTran.Cmd, so any command previously held on the transaction is no
			// longer referenced there.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}	

		#endregion
	}
}
