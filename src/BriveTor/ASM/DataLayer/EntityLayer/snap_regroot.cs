/*
 * Maps rows of dbo.snap_regroot, an id and a string root, to objects. The static constructor sets
 * the script ids that the inherited Entity operations and RetrieveAll look up. Column position 0
 * is always regroot_id and 1 is root, in ObjectFactory, Marshal and Unmarshal alike, matching the
 * parameter order in BindParams.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_regroot : Entity<snap_regroot>
	{
		#region Class Constructor
		static snap_regroot()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 22216961;
			RetrieveSQL = 22217217;
			RetrieveAllSQL = 22217473;
			RetrieveByValAndSQL = 22217474;
			RetrieveByValOrSQL = 22217475;
			UpdateSQL = 22217729;
			DeleteSQL = 22217985;

		}
		#endregion
		#region Private Members
		private int m_regroot_id = 0;
		private string m_root;
		#endregion
		#region Public Properties
		public override int key_id
		{
			get { return regroot_id; }
			set { regroot_id = value; }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int regroot_id
		{
			get { return m_regroot_id; }
			set { m_regroot_id = value; SetProp("regroot_id"); }
		}
		/// <summary>
		/// Default: null
		/// </summary>
		[SqlField]
		public string root
		{
			get { return m_root; }
			set { m_root = value; SetProp("root"); }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Averages every row's BINARY_CHECKSUM after scaling it by 65536, which keeps the fraction
		/// of the mean. For example, checksums 4 and 7 give (262144 + 458752) / 2 = 360448, that is
		/// 5.5 × 65536. A change to any row usually changes the string.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_regroot] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL; "null" stands in for it so callers always get
			// a string.
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		/// <summary>
		/// aValues must hold an int at index 0 and a string at index 1. The setters run SetProp for
		/// both fields.
		/// </summary>
		protected static snap_regroot ObjectFactory(object[] aValues)
		{
			snap_regroot snap_regroot = new snap_regroot();
			snap_regroot.regroot_id = (int)aValues[0];
			snap_regroot.root = (string)aValues[1];
			return snap_regroot;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@regroot_id", DbType.Int32, 0);
			// 512 is the declared size for the root string; the Int32 id needs none.
			BindParam(aTran, "@root", DbType.String, 512);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, regroot_id);
			Marshal(aTran, 1, root);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_regroot_id, 0);
			Unmarshal(aTran, ref m_root, 1);
		}

		/// <summary>
		/// Loads all snap_regroots
		/// </summary>
		public static snap_regroot[] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd with a new command before loading the script for RetrieveAllSQL,
			// then builds one snap_regroot per returned row.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
