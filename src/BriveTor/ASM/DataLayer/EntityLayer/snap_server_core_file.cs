/*
 * Maps rows of dbo.snap_server_core_file, three int columns, to objects. The static constructor
 * sets the script ids the inherited Entity operations use, and RetrieveAll reads RetrieveAllSQL
 * back to get its script text. Columns move by index in the same order everywhere: 0
 * server_core_file_id, 1 os_id, 2 filename_id, matching BindParams. Keeping that order in all four
 * methods is what lets values land in the right fields.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_server_core_file : Entity<snap_server_core_file>
	{
		#region Class Constructor
		static snap_server_core_file()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 23527681;
			RetrieveSQL = 23527937;
			RetrieveAllSQL = 23528193;
			RetrieveByValAndSQL = 23528194;
			RetrieveByValOrSQL = 23528195;
			UpdateSQL = 23528449;
			DeleteSQL = 23528705;

		}
		#endregion
		#region Private Members
		private int m_server_core_file_id = 0;
		private int m_os_id = 0;
		private int m_filename_id = 0;
		#endregion
		#region Public Properties
		public override int key_id
		{
			get { return server_core_file_id; }
			set { server_core_file_id = value; }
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
		public int os_id
		{
			get { return m_os_id; }
			set { m_os_id = value; SetProp("os_id"); }
		}
		/// <summary>
		/// Like the other fields, filename_id is marked [SqlField] and its setter records the
		/// change through SetProp.
		/// </summary>
		[SqlField]
		public int filename_id
		{
			get { return m_filename_id; }
			set { m_filename_id = value; SetProp("filename_id"); }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Fingerprints the table by averaging each row's checksum after scaling it by 65536.
		/// Checksums 1 and 4 give (65536 + 262144) / 2 = 163840 (2.5 × 65536), where a plain
		/// integer average would give 2.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_server_core_file] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// An empty table yields NULL from AVG; "null" is returned so the cast to string is
			// skipped.
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		/// <summary>
		/// Indexes 0 to 2 must each hold a boxed int; the setters call SetProp for all three
		/// fields.
		/// </summary>
		protected static snap_server_core_file ObjectFactory(object[] aValues)
		{
			snap_server_core_file snap_server_core_file = new snap_server_core_file();
			snap_server_core_file.server_core_file_id = (int)aValues[0];
			snap_server_core_file.os_id = (int)aValues[1];
			snap_server_core_file.filename_id = (int)aValues[2];
			return snap_server_core_file;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@server_core_file_id", DbType.Int32, 0);
			BindParam(aTran, "@os_id", DbType.Int32, 0);
			BindParam(aTran, "@filename_id", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, server_core_file_id);
			Marshal(aTran, 1, os_id);
			Marshal(aTran, 2, filename_id);
		}

		/// <summary>
		/// Writes straight into the fields by ref, so no SetProp runs for values loaded here.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_server_core_file_id, 0);
			Unmarshal(aTran, ref m_os_id, 1);
			Unmarshal(aTran, ref m_filename_id, 2);
		}

		/// <summary>
		/// Loads all snap_server_core_files
		/// </summary>
		public static snap_server_core_file[] RetrieveAll(Transaction aTran)
		{
			// Builds a fresh command, loads the script stored under RetrieveAllSQL and returns one
			// object per row.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
