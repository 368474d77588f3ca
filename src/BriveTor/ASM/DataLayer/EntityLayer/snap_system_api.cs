/*
 * Maps rows of dbo.snap_system_api, three int columns, to objects and back, and can check whether
 * the table has any rows. The static constructor sets the script ids that the inherited Entity
 * operations and RetrieveAll look up through SqlScripts. ObjectFactory, Marshal, Unmarshal and
 * BindParams all use column order 0 system_api_id, 1 os_id, 2 function_id. AssertSnapshots reuses
 * whatever command the transaction already holds rather than creating one.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_system_api : Entity<snap_system_api>
	{
		#region Class Constructor
		static snap_system_api()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 22479105;
			RetrieveSQL = 22479361;
			RetrieveAllSQL = 22479617;
			RetrieveByValAndSQL = 22479618;
			RetrieveByValOrSQL = 22479619;
			UpdateSQL = 22479873;
			DeleteSQL = 22480129;

		}
		#endregion
		#region Private Members
		private int m_system_api_id = 0;
		private int m_os_id = 0;
		private int m_function_id = 0;
		#endregion
		#region Public Properties
		/// <summary>
		/// Exposes system_api_id as the shared key; the setter goes through that property so
		/// SetProp fires.
		/// </summary>
		public override int key_id
		{
			get { return system_api_id; }
			set { system_api_id = value; }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int system_api_id
		{
			get { return m_system_api_id; }
			set { m_system_api_id = value; SetProp("system_api_id"); }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int os_id
		{
			get { return m_os_id; }
			set { m_os_id = value; SetProp("os_id"); }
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
		/// Scales each row's BINARY_CHECKSUM by 65536 before AVG, so half-values in the mean
		/// survive. Checksums 5 and 6 give (327680 + 393216) / 2 = 360448 (5.5 × 65536). NOLOCK
		/// skips waiting on locks.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_system_api] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// No rows makes AVG NULL, and "null" is returned instead.
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		/// <summary>
		/// Each index must hold a boxed int, or the unboxing cast throws InvalidCastException.
		/// </summary>
		protected static snap_system_api ObjectFactory(object[] aValues)
		{
			snap_system_api snap_system_api = new snap_system_api();
			snap_system_api.system_api_id = (int)aValues[0];
			snap_system_api.os_id = (int)aValues[1];
			snap_system_api.function_id = (int)aValues[2];
			return snap_system_api;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@system_api_id", DbType.Int32, 0);
			BindParam(aTran, "@os_id", DbType.Int32, 0);
			BindParam(aTran, "@function_id", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, system_api_id);
			Marshal(aTran, 1, os_id);
			Marshal(aTran, 2, function_id);
		}

		/// <summary>
		/// Loads the fields by ref without SetProp calls.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_system_api_id, 0);
			Unmarshal(aTran, ref m_os_id, 1);
			Unmarshal(aTran, ref m_function_id, 2);
		}

		/// <summary>
		/// Loads all snap_system_apis
		/// </summary>
		public static snap_system_api[] RetrieveAll(Transaction aTran)
		{
			// A new command replaces aTran.Cmd before the RetrieveAll script is loaded and
			// executed.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		/// <summary>
		/// Only the CommandText of the command already in aTran.Cmd is replaced, so a command must
		/// be there; its type and parameters stay as they were. COUNT on the column skips NULLs, so
		/// an empty table gives 0 and the method returns false.
		/// </summary>
		internal bool AssertSnapshots(Transaction aTran)
		{
			aTran.Cmd.CommandText = "SELECT COUNT(system_api_id) FROM [dbo].[snap_system_api]";
			return (int)aTran.Cmd.ExecuteScalar() > 0;
		}

		#endregion
	}

}
