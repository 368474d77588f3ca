/*
 * Represents one asm_processing_application row through the Entity<T> base class, tying a
 * processing run id to an application id with an optional reason. The static constructor registers
 * this type's script ids. ObjectFactory, BindParams, Marshal and Unmarshal address the four
 * columns at the same positions 0 to 3. Hash fingerprints the whole table, and RetrieveAll loads
 * every row.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
	using BriveTor.ASM.Common;
	using System;
	using System.Data.Common;
	using BriveTor.ASM.DataLayer.BaseLayer;

	#pragma warning disable 1591

	[Serializable]
	public class asm_processing_application : Entity<asm_processing_application> {
	
		/// <summary>
		/// Each closed Entity&lt;T&gt; type holds its own copy of these static ids, resolved
		/// through SqlScripts under Namespace.
		/// </summary>
		static asm_processing_application() {
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 4456705;
			RetrieveSQL = 4456961;
			RetrieveAllSQL = 4457217;
			RetrieveByValAndSQL = 4457218;
			RetrieveByValOrSQL = 4457219;
			UpdateSQL = 4457473;
			DeleteSQL = 4457729;
		}
				#region Protperty
		private int m_processing_application_id;
		[SqlField]
		public	int	processing_application_id	{
			get { return m_processing_application_id; }
			set { m_processing_application_id = value; SetProp("processing_application_id"); }
		}
		private int m_processing_id;
		[SqlField]
		public	int	processing_id	{
			get { return m_processing_id; }
			set { m_processing_id = value; SetProp("processing_id"); }
		}
		private int m_application_id;
		[SqlField]
		public	int	application_id	{
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}
		private string m_reason;
		[SqlField]
		public	string	reason	{
			get { return m_reason; }
			set { m_reason = value; SetProp("reason"); }
		}
		#endregion

		/// <summary>
		/// key_id maps to processing_application_id, so setting it goes through that setter and
		/// SetProp.
		/// </summary>
		public override int key_id { get { return processing_application_id; } set { processing_application_id = value; } }


		public asm_processing_application() {}

		/// <summary>
		/// Averages BINARY_CHECKSUM times 0x10000 over all rows read under nolock and returns the
		/// result as text. An empty table makes AVG yield NULL, so "null" is returned.
		/// </summary>
		public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_processing_application] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object aHashValue = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == aHashValue ) return "null";
			return (string)aHashValue;
		}

		/// <summary>
		/// The three ids are cast directly and throw on DBNull; only reason maps DBNull to null.
		/// </summary>
		protected static asm_processing_application ObjectFactory(object[] aValues) {
			return new asm_processing_application() {
				processing_application_id = (int) aValues[0],	processing_id = (int) aValues[1],	application_id = (int) aValues[2],	reason = aValues[3] == System.DBNull.Value ? null : (string) aValues[3]			};
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@processing_application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@processing_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			// A size of int.MaxValue binds reason as an unbounded string.
			BindParam(aTran, "@reason", System.Data.DbType.String, 2147483647);
		}

		protected override void Marshal(Transaction aTran) {
			Marshal(aTran, 0, processing_application_id);
			Marshal(aTran, 1, processing_id);
			Marshal(aTran, 2, application_id);
			Marshal(aTran, 3, reason);
		}

		protected override void Unmarshal(Transaction aTran) {
			Unmarshal(aTran, ref m_processing_application_id, 0);
			Unmarshal(aTran, ref m_processing_id, 1);
			Unmarshal(aTran, ref m_application_id, 2);
			Unmarshal(aTran, ref m_reason, 3);
		}

		/// <summary>
		/// Replaces aTran.Cmd with a new provider command, so any earlier command is no longer
		/// referenced from the transaction.
		/// </summary>
		public static asm_processing_application[] RetrieveAll(Transaction aTran) {
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_processing_application>.Namespace, Entity<asm_processing_application>.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}


	}
}
#pragma warning restore 1591
