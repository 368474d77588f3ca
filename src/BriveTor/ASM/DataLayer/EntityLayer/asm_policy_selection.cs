/*
 * Maps one asm_policy_selection row, holding a selection id, a policy group id and a policy id,
 * onto an Entity<T> object. The static constructor registers the script ids that the base class
 * uses for create, retrieve, update and delete. ObjectFactory, BindParams, Marshal and Unmarshal
 * all address the three columns at positions 0, 1 and 2, so their order must stay in step. Hash
 * returns a content fingerprint of the whole table, and RetrieveAll loads every row.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
	using BriveTor.ASM.Common;
	using System;
	using System.Data.Common;
	using BriveTor.ASM.DataLayer.BaseLayer;

	#pragma warning disable 1591

	[Serializable]
	public class asm_policy_selection : Entity<asm_policy_selection> {
	
		/// <summary>
		/// Entity&lt;T&gt; is generic, so each closed type keeps its own copy of these static
		/// script ids. The ids are looked up in SqlScripts under Namespace.
		/// </summary>
		static asm_policy_selection() {
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 4325633;
			RetrieveSQL = 4325889;
			RetrieveAllSQL = 4326145;
			RetrieveByValAndSQL = 4326146;
			RetrieveByValOrSQL = 4326147;
			UpdateSQL = 4326401;
			DeleteSQL = 4326657;
		}
				#region Protperty
		private int m_policy_selection_id;
		[SqlField]
		public	int	policy_selection_id	{
			get { return m_policy_selection_id; }
			// Each setter stores the value first and then passes the exact property name to
			// SetProp.
			set { m_policy_selection_id = value; SetProp("policy_selection_id"); }
		}
		private int m_policy_group_id;
		[SqlField]
		public	int	policy_group_id	{
			get { return m_policy_group_id; }
			set { m_policy_group_id = value; SetProp("policy_group_id"); }
		}
		private int m_policy_id;
		[SqlField]
		public	int	policy_id	{
			get { return m_policy_id; }
			set { m_policy_id = value; SetProp("policy_id"); }
		}
		#endregion

		/// <summary>
		/// Writes go through policy_selection_id, so setting the key also reaches SetProp.
		/// </summary>
		public override int key_id { get { return policy_selection_id; } set { policy_selection_id = value; } }


		public asm_policy_selection() {}

		/// <summary>
		/// Returns the average of the per-row BINARY_CHECKSUM values times 0x10000 as text, read
		/// under nolock. An empty table makes AVG yield NULL, which is returned as "null". For
		/// example, checksums 10 and 20 give (655360 + 1310720) / 2, returned as "983040". The
		/// result of CreateCommand is not kept; the query runs on aTran.Cmd.
		/// </summary>
		public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_selection] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object aHashValue = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == aHashValue ) return "null";
			return (string)aHashValue;
		}

		/// <summary>
		/// The casts are direct, so a DBNull in any of these columns throws InvalidCastException.
		/// </summary>
		protected static asm_policy_selection ObjectFactory(object[] aValues) {
			return new asm_policy_selection() {
				policy_selection_id = (int) aValues[0],	policy_group_id = (int) aValues[1],	policy_id = (int) aValues[2]			};
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@policy_selection_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@policy_group_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@policy_id", System.Data.DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran) {
			Marshal(aTran, 0, policy_selection_id);
			Marshal(aTran, 1, policy_group_id);
			Marshal(aTran, 2, policy_id);
		}

		protected override void Unmarshal(Transaction aTran) {
			Unmarshal(aTran, ref m_policy_selection_id, 0);
			Unmarshal(aTran, ref m_policy_group_id, 1);
			Unmarshal(aTran, ref m_policy_id, 2);
		}

		public static asm_policy_selection[] RetrieveAll(Transaction aTran) {
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_policy_selection>.Namespace, Entity<asm_policy_selection>.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}


	}
}
#pragma warning restore 1591
