/*
 * Maps rows of the dbo.snap_regkey table to objects with five columns and moves them between the
 * database and memory. The static constructor sets the namespace and the SqlScripts ids used by
 * the inherited Entity<snap_regkey> operations, and RetrieveAll reads one of them back to load its
 * script text. Values travel by column position: ObjectFactory, Marshal and Unmarshal use indexes
 * 0 to 4 in the order BindParams declares the parameters. Adding or reordering a column means
 * changing all four together.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_regkey : Entity<snap_regkey>
	{
		#region Class Constructor
		static snap_regkey()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 22151425;
			RetrieveSQL = 22151681;
			RetrieveAllSQL = 22151937;
			RetrieveByValAndSQL = 22151938;
			RetrieveByValOrSQL = 22151939;
			UpdateSQL = 22152193;
			DeleteSQL = 22152449;

		}
		#endregion
		#region Private Members
		private int m_regkey_id = 0;
		private string m_path;
		private int m_parent_id = 0;
		private bool m_is_protected = false;
		private bool m_is_access_denied = false;
		#endregion
		#region Public Properties
		/// <summary>
		/// Exposes regkey_id under the shared key name; the setter goes through regkey_id, so
		/// SetProp still records the change.
		/// </summary>
		public override int key_id
		{
			get { return regkey_id; }
			set { regkey_id = value; }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int regkey_id
		{
			get { return m_regkey_id; }
			set { m_regkey_id = value; SetProp("regkey_id"); }
		}
		/// <summary>
		/// Default: null
		/// </summary>
		[SqlField]
		public string path
		{
			get { return m_path; }
			set { m_path = value; SetProp("path"); }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int parent_id
		{
			get { return m_parent_id; }
			set { m_parent_id = value; SetProp("parent_id"); }
		}
		/// <summary>
		/// Default: false
		/// </summary>
		[SqlField]
		public bool is_protected
		{
			get { return m_is_protected; }
			set { m_is_protected = value; SetProp("is_protected"); }
		}
		/// <summary>
		/// Default: false
		/// </summary>
		[SqlField]
		public bool is_access_denied
		{
			get { return m_is_access_denied; }
			set { m_is_access_denied = value; SetProp("is_access_denied"); }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Builds a fingerprint of the whole table. Each row's BINARY_CHECKSUM is widened to BIGINT
		/// and multiplied by 0x10000 (65536) before AVG, so half of the mean is not lost to integer
		/// averaging: checksums 1 and 2 give (65536 + 131072) / 2 = 98304 instead of 1. NOLOCK
		/// reads without waiting on locks, so rows still being written can affect the result.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_regkey] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which ExecuteScalar returns as DBNull. The
			// literal "null" is returned so the string cast below is never reached with DBNull.
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		protected static snap_regkey ObjectFactory(object[] aValues)
		{
			snap_regkey snap_regkey = new snap_regkey();
			snap_regkey.regkey_id = (int)aValues[0];
			snap_regkey.path = (string)aValues[1];
			snap_regkey.parent_id = (int)aValues[2];
			snap_regkey.is_protected = (bool)aValues[3];
			snap_regkey.is_access_denied = (bool)aValues[4];
			return snap_regkey;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@regkey_id", DbType.Int32, 0);
			BindParam(aTran, "@path", DbType.String, 512);
			BindParam(aTran, "@parent_id", DbType.Int32, 0);
			BindParam(aTran, "@is_protected", DbType.Boolean, 0);
			BindParam(aTran, "@is_access_denied", DbType.Boolean, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, regkey_id);
			Marshal(aTran, 1, path);
			Marshal(aTran, 2, parent_id);
			Marshal(aTran, 3, is_protected);
			Marshal(aTran, 4, is_access_denied);
		}

		/// <summary>
		/// Writes the backing fields by ref, so unlike ObjectFactory no SetProp call is made for
		/// these values.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_regkey_id, 0);
			Unmarshal(aTran, ref m_path, 1);
			Unmarshal(aTran, ref m_parent_id, 2);
			Unmarshal(aTran, ref m_is_protected, 3);
			Unmarshal(aTran, ref m_is_access_denied, 4);
		}

		/// <summary>
		/// Loads all snap_regkeys
		/// </summary>
		public static snap_regkey[] RetrieveAll(Transaction aTran)
		{
			// A fresh command from the provider factory replaces whatever aTran.Cmd held, so no
			// earlier text or parameters carry over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
