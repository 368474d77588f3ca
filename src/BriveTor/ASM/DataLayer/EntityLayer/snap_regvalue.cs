/*
 * Maps rows of dbo.snap_regvalue, an id and a string, to objects. The static constructor gives the
 * inherited Entity operations their script ids, and RetrieveAll fetches its script text through
 * SqlScripts by the id stored there. ObjectFactory, Marshal and Unmarshal address columns by
 * index, 0 for regvalue_id and 1 for value, the same order BindParams declares.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_regvalue : Entity<snap_regvalue>
	{
		#region Class Constructor
		static snap_regvalue()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 22675713;
			RetrieveSQL = 22675969;
			RetrieveAllSQL = 22676225;
			RetrieveByValAndSQL = 22676226;
			RetrieveByValOrSQL = 22676227;
			UpdateSQL = 22676481;
			DeleteSQL = 22676737;

		}
		#endregion
		#region Private Members
		private int m_regvalue_id = 0;
		private string m_value;
		#endregion
		#region Public Properties
		public override int key_id
		{
			get { return regvalue_id; }
			set { regvalue_id = value; }
		}
		/// <summary>
		/// Default: 0
		/// </summary>
		[SqlField]
		public int regvalue_id
		{
			get { return m_regvalue_id; }
			set { m_regvalue_id = value; SetProp("regvalue_id"); }
		}
		/// <summary>
		/// Default: null
		/// </summary>
		[SqlField]
		public string value
		{
			get { return m_value; }
			set { m_value = value; SetProp("value"); }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Scales each row's checksum by 65536 before averaging, so the mean keeps its fractional
		/// part. Rows with checksums 2 and 5 give (131072 + 327680) / 2 = 229376, that is 3.5 ×
		/// 65536.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_regvalue] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object item = aTran.Cmd.ExecuteScalar();
			// An empty table gives NULL from AVG, returned here as "null" instead of a cast
			// failure.
			if (DBNull.Value == item)
			{
				return "null";
			}
			return (string)item;
		}
		protected static snap_regvalue ObjectFactory(object[] aValues)
		{
			snap_regvalue snap_regvalue = new snap_regvalue();
			snap_regvalue.regvalue_id = (int)aValues[0];
			snap_regvalue.value = (string)aValues[1];
			return snap_regvalue;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@regvalue_id", DbType.Int32, 0);
			// @value gets size 512; @regvalue_id is Int32 and passes 0.
			BindParam(aTran, "@value", DbType.String, 512);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, regvalue_id);
			Marshal(aTran, 1, value);
		}

		/// <summary>
		/// Assigns the fields by ref, so loading through this path makes no SetProp calls.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_regvalue_id, 0);
			Unmarshal(aTran, ref m_value, 1);
		}

		/// <summary>
		/// Loads all snap_regvalues
		/// </summary>
		public static snap_regvalue[] RetrieveAll(Transaction aTran)
		{
			// A new command discards any earlier text and parameters before the RetrieveAll script
			// is loaded and run.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
	}

}
