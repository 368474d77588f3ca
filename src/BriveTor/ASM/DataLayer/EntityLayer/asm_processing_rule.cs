/*
 * Represents one asm_processing_rule row through the Entity<T> base class: a rule id within a
 * processing run, optional start and end times, a success flag and a reason. The static
 * constructor registers the script ids, and the positional members use columns 0 to 6 in the same
 * order. Besides the Hash fingerprint and RetrieveAll, RetrieveCompletedRules fills a DataTable
 * from an embedded SQL template filtered by a task id.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
	using BriveTor.ASM.Common;
	using System;
	using System.Data.Common;
	using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;

	#pragma warning disable 1591

	[Serializable]
	public class asm_processing_rule : Entity<asm_processing_rule> {
	
		/// <summary>
		/// The ids are stored per closed Entity&lt;T&gt; type and resolved through SqlScripts under
		/// Namespace.
		/// </summary>
		static asm_processing_rule() {
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 4522241;
			RetrieveSQL = 4522497;
			RetrieveAllSQL = 4522753;
			RetrieveByValAndSQL = 4522754;
			RetrieveByValOrSQL = 4522755;
			UpdateSQL = 4523009;
			DeleteSQL = 4523265;
		}
				#region Protperty
		private int m_processing_rule_id;
		[SqlField]
		public	int	processing_rule_id	{
			get { return m_processing_rule_id; }
			set { m_processing_rule_id = value; SetProp("processing_rule_id"); }
		}
		private int m_processing_id;
		[SqlField]
		public	int	processing_id	{
			get { return m_processing_id; }
			set { m_processing_id = value; SetProp("processing_id"); }
		}
		private int m_rule_id;
		[SqlField]
		public	int	rule_id	{
			get { return m_rule_id; }
			set { m_rule_id = value; SetProp("rule_id"); }
		}
		/// <summary>
		/// started and ended are both nullable yet default to the construction time in UTC. A new
		/// object therefore shows nearly equal start and end times until they are set.
		/// </summary>
		private System.Nullable<System.DateTime> m_started = new System.Nullable<System.DateTime>(System.DateTime.Now.ToUniversalTime());
		[SqlField]
		public	System.Nullable<System.DateTime>	started	{
			get { return m_started; }
			set { m_started = value; SetProp("started"); }
		}
		private System.Nullable<System.DateTime> m_ended = new System.Nullable<System.DateTime>(System.DateTime.Now.ToUniversalTime());
		[SqlField]
		public	System.Nullable<System.DateTime>	ended	{
			get { return m_ended; }
			set { m_ended = value; SetProp("ended"); }
		}
		private bool m_success;
		[SqlField]
		public	bool	success	{
			get { return m_success; }
			set { m_success = value; SetProp("success"); }
		}
		private string m_reason;
		[SqlField]
		public	string	reason	{
			get { return m_reason; }
			set { m_reason = value; SetProp("reason"); }
		}
		#endregion

		/// <summary>
		/// key_id reads and writes processing_rule_id, so setting it also calls SetProp.
		/// </summary>
		public override int key_id { get { return processing_rule_id; } set { processing_rule_id = value; } }


		public asm_processing_rule() {}

		/// <summary>
		/// Averages BINARY_CHECKSUM times 0x10000 over all rows under nolock and returns the result
		/// as text. With no rows, AVG gives NULL and "null" is returned.
		/// </summary>
		public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_processing_rule] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object aHashValue = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == aHashValue ) return "null";
			return (string)aHashValue;
		}

		/// <summary>
		/// The ids and success are cast directly and throw on DBNull. started, ended and reason map
		/// DBNull to null.
		/// </summary>
		protected static asm_processing_rule ObjectFactory(object[] aValues) {
			return new asm_processing_rule() {
				processing_rule_id = (int) aValues[0],	processing_id = (int) aValues[1],	rule_id = (int) aValues[2],	started = aValues[3] == System.DBNull.Value ? null : (System.Nullable<System.DateTime>) aValues[3],	ended = aValues[4] == System.DBNull.Value ? null : (System.Nullable<System.DateTime>) aValues[4],	success = (bool) aValues[5],	reason = aValues[6] == System.DBNull.Value ? null : (string) aValues[6]			};
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@processing_rule_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@processing_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@rule_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@started", System.Data.DbType.DateTime, 0);
			BindParam(aTran, "@ended", System.Data.DbType.DateTime, 0);
			BindParam(aTran, "@success", System.Data.DbType.Boolean, 0);
			BindParam(aTran, "@reason", System.Data.DbType.String, 2147483647);
		}

		protected override void Marshal(Transaction aTran) {
			Marshal(aTran, 0, processing_rule_id);
			Marshal(aTran, 1, processing_id);
			Marshal(aTran, 2, rule_id);
			Marshal(aTran, 3, started);
			Marshal(aTran, 4, ended);
			Marshal(aTran, 5, success);
			Marshal(aTran, 6, reason);
		}

		protected override void Unmarshal(Transaction aTran) {
			Unmarshal(aTran, ref m_processing_rule_id, 0);
			Unmarshal(aTran, ref m_processing_id, 1);
			Unmarshal(aTran, ref m_rule_id, 2);
			Unmarshal(aTran, ref m_started, 3);
			Unmarshal(aTran, ref m_ended, 4);
			Unmarshal(aTran, ref m_success, 5);
			Unmarshal(aTran, ref m_reason, 6);
		}

		/// <summary>
		/// Builds a fresh provider command on aTran.Cmd, then loads and runs the retrieve-all
		/// script.
		/// </summary>
		public static asm_processing_rule[] RetrieveAll(Transaction aTran) {
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_processing_rule>.Namespace, Entity<asm_processing_rule>.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

        /// <summary>
        /// Loads the embedded query, puts task_id in as integer text, and fills a new DataTable
        /// through a provider data adapter. Here the placeholder is written with braces, as
        /// {%TASK_ID%}. The select command comes from CreateCommand's return value. The script
        /// decides the columns, and no matching rows give an empty table.
        /// </summary>
        public static DataTable RetrieveCompletedRules(Transaction dal_tran, int task_id)
        {
            string select_app = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_processing_rule.sql");
            // For example, task_id 42 turns {%TASK_ID%} into 42. An int's text cannot contain
            // quotes, so no escaping is applied.
            select_app = select_app.Replace("{%TASK_ID%}", task_id.ToString());
            DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = dal_tran.CreateCommand();
            da.SelectCommand.CommandText = select_app;
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }


	}
}
#pragma warning restore 1591
