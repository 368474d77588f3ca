/*
 * Maps rows of dbo.snap_server_core_api, three int columns, to objects and back. The static
 * constructor sets the namespace and the script ids that the inherited Entity operations use, and
 * RetrieveAll uses RetrieveAllSQL to fetch its script. Each path addresses columns by position: 0
 * is server_core_api_id, 1 is server_core_file_id and 2 is function_id, in ObjectFactory, Marshal,
 * Unmarshal and BindParams alike. A new column must be added to all of them at the same index.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_server_core_api : Entity<snap_server_core_api>
	{
		#region Class Constructor
		static snap_server_core_api()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 23462145;
			RetrieveSQL = 23462401;
			RetrieveAllSQL = 23462657;
			RetrieveByValAndSQL = 23462658;
			RetrieveByValOrSQL = 23462659;
			UpdateSQL = 23462913;
			DeleteSQL = 23463169;

		}
		#endregion
		#region Private Members
		private int m_server_core_api_id = 0;
		private int m_server_core_file_id = 0;
		private int m_function_id = 0;
		#endregion
		#region Public Properties
		/// <summary>
		/// Maps the shared key to server_core_api_id; setting it runs SetProp through that
		/// property.
		/// </summary>
		public override int key_id
		{
			get { return server_core_api_id; }
			set { server_core_api_id = value; }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int server_core_api_id
		{
			get { return m_server_core_api_id; }
			set { m_server_core_api_id = value; SetProp("server_core_api_id"); }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int server_core_file_id
		{
			get { return m_server_core_file_id; }
			set { m_server_core_file_id = value; SetProp("server_core_file_id"); }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int function_id
		{
			get { return m_function_id; }
			set { m_function_id = value; SetProp("function_id"); }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Returns the table's average BINARY_CHECKSUM, widened to BIGINT and scaled by 65536
		/// before AVG, as text. For example, checksums 3 and 4 give (196608 + 262144) / 2 = 229376
		/// (3.5 × 65536), while an unscaled integer AVG would give 3. NOLOCK lets uncommitted rows
		/// count.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_server_core_api] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// No rows means AVG is NULL, which comes back as DBNull and is reported as "null".
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		/// <summary>
		/// Each element is unboxed with an (int) cast, so every index must hold a boxed int; DBNull
		/// or another numeric type throws InvalidCastException.
		/// </summary>
		protected static snap_server_core_api ObjectFactory(object[] aValues)
		{
			snap_server_core_api snap_server_core_api = new snap_server_core_api();
			snap_server_core_api.server_core_api_id = (int)aValues[0];
			snap_server_core_api.server_core_file_id = (int)aValues[1];
			snap_server_core_api.function_id = (int)aValues[2];
			return snap_server_core_api;
		}

		protected static void BindParams(Transaction aTran)
		{
			// All three are Int32, so each passes size 0.
			BindParam(aTran, "@server_core_api_id", DbType.Int32, 0);
			BindParam(aTran, "@server_core_file_id", DbType.Int32, 0);
			BindParam(aTran, "@function_id", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, server_core_api_id);
			Marshal(aTran, 1, server_core_file_id);
			Marshal(aTran, 2, function_id);
		}

		/// <summary>
		/// Fills the backing fields by ref, skipping the SetProp calls the property setters would
		/// make.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_server_core_api_id, 0);
			Unmarshal(aTran, ref m_server_core_file_id, 1);
			Unmarshal(aTran, ref m_function_id, 2);
		}

		/// <summary>
		/// Loads all snap_server_core_apis
		/// </summary>
		public static snap_server_core_api[] RetrieveAll(Transaction aTran)
		{
			// A new command from the provider factory keeps no text or parameters from earlier
			// calls on the same transaction.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
