/*
 * Represents one processing run from asm_processing through the Entity<T> base class: a user
 * login, start and end times, a success flag, a reason and an optional task id. Three helpers log
 * rule progress for the run. The static constructor registers the script ids, and ObjectFactory,
 * BindParams, Marshal and Unmarshal all use columns 0 to 6 in the same order. RuleStarted,
 * RuleFailed and RuleEnded each fill an embedded SQL template with this run's processing_id and
 * the escaped rule names. Each then runs it on the transaction's current command and swallows any
 * error.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
	using BriveTor.ASM.Common;
	using System;
	using System.Data.Common;
	using BriveTor.ASM.DataLayer.BaseLayer;

	#pragma warning disable 1591

	[Serializable]
	public class asm_processing : Entity<asm_processing> {
	
		/// <summary>
		/// The ids are kept per closed Entity&lt;T&gt; type and resolved through SqlScripts under
		/// Namespace.
		/// </summary>
		static asm_processing() {
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 4391169;
			RetrieveSQL = 4391425;
			RetrieveAllSQL = 4391681;
			RetrieveByValAndSQL = 4391682;
			RetrieveByValOrSQL = 4391683;
			UpdateSQL = 4391937;
			DeleteSQL = 4392193;
		}
				#region Protperty
		private int m_processing_id;
		[SqlField]
		public	int	processing_id	{
			get { return m_processing_id; }
			set { m_processing_id = value; SetProp("processing_id"); }
		}
		private string m_user_login;
		[SqlField]
		public	string	user_login	{
			get { return m_user_login; }
			set { m_user_login = value; SetProp("user_login"); }
		}
		/// <summary>
		/// A new object starts with the current UTC time; ObjectFactory overwrites it for loaded
		/// rows.
		/// </summary>
		private System.DateTime m_started = System.DateTime.Now.ToUniversalTime();
		[SqlField]
		public	System.DateTime	started	{
			get { return m_started; }
			set { m_started = value; SetProp("started"); }
		}
		/// <summary>
		/// ended is nullable but defaults to the construction time rather than null, so a caller
		/// that wants an open run must set it to null explicitly.
		/// </summary>
		private System.Nullable<System.DateTime> m_ended = new System.Nullable<System.DateTime>(System.DateTime.Now.ToUniversalTime());
		[SqlField]
		public	System.Nullable<System.DateTime>	ended	{
			get { return m_ended; }
			set { m_ended = value; SetProp("ended"); }
		}
		private bool m_successful;
		[SqlField]
		public	bool	successful	{
			get { return m_successful; }
			set { m_successful = value; SetProp("successful"); }
		}
		private string m_reason;
		[SqlField]
		public	string	reason	{
			get { return m_reason; }
			set { m_reason = value; SetProp("reason"); }
		}
		/// <summary>
		/// task_id is the only field here that defaults to null.
		/// </summary>
		private System.Nullable<int> m_task_id = default(System.Nullable<int>);
		[SqlField]
		public	System.Nullable<int>	task_id	{
			get { return m_task_id; }
			set { m_task_id = value; SetProp("task_id"); }
		}
		#endregion

		public override int key_id { get { return processing_id; } set { processing_id = value; } }


		public asm_processing() {}

		/// <summary>
		/// Returns the average BINARY_CHECKSUM times 0x10000 over all rows as text, read under
		/// nolock. An empty table returns "null".
		/// </summary>
		public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_processing] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object aHashValue = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == aHashValue ) return "null";
			return (string)aHashValue;
		}

		/// <summary>
		/// id, user_login, started and successful are cast directly and throw on DBNull. ended,
		/// reason and task_id map DBNull to null.
		/// </summary>
		protected static asm_processing ObjectFactory(object[] aValues) {
			return new asm_processing() {
				processing_id = (int) aValues[0],	user_login = (string) aValues[1],	started = (System.DateTime) aValues[2],	ended = aValues[3] == System.DBNull.Value ? null : (System.Nullable<System.DateTime>) aValues[3],	successful = (bool) aValues[4],	reason = aValues[5] == System.DBNull.Value ? null : (string) aValues[5],	task_id = aValues[6] == System.DBNull.Value ? null : (System.Nullable<int>) aValues[6]			};
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@processing_id", System.Data.DbType.Int32, 0);
			// user_login is bound at 128 characters; reason below uses int.MaxValue as an
			// unbounded size.
			BindParam(aTran, "@user_login", System.Data.DbType.String, 128);
			BindParam(aTran, "@started", System.Data.DbType.DateTime, 0);
			BindParam(aTran, "@ended", System.Data.DbType.DateTime, 0);
			BindParam(aTran, "@successful", System.Data.DbType.Boolean, 0);
			BindParam(aTran, "@reason", System.Data.DbType.String, 2147483647);
			BindParam(aTran, "@task_id", System.Data.DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran) {
			Marshal(aTran, 0, processing_id);
			Marshal(aTran, 1, user_login);
			Marshal(aTran, 2, started);
			Marshal(aTran, 3, ended);
			Marshal(aTran, 4, successful);
			Marshal(aTran, 5, reason);
			Marshal(aTran, 6, task_id);
		}

		protected override void Unmarshal(Transaction aTran) {
			Unmarshal(aTran, ref m_processing_id, 0);
			Unmarshal(aTran, ref m_user_login, 1);
			Unmarshal(aTran, ref m_started, 2);
			Unmarshal(aTran, ref m_ended, 3);
			Unmarshal(aTran, ref m_successful, 4);
			Unmarshal(aTran, ref m_reason, 5);
			Unmarshal(aTran, ref m_task_id, 6);
		}

		/// <summary>
		/// Replaces aTran.Cmd with a fresh provider command before running the retrieve-all script.
		/// </summary>
		public static asm_processing[] RetrieveAll(Transaction aTran) {
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_processing>.Namespace, Entity<asm_processing>.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

        /// <summary>
        /// Logs the start of a rule for this run using an embedded resource template. processing_id
        /// goes in as plain integer text, and the three names have their single quotes doubled.
        /// Nothing runs when tran.Cmd is null. Any exception, from loading the resource through
        /// executing, is swallowed, so rule logging never interrupts the caller.
        /// </summary>
        public void RuleStarted(Transaction tran, string rule_module, string rule_group, string rule)
        {
            try
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_processing.rule_started.sql");

                sql = sql.Replace("%PROCESSING_ID%", this.processing_id.ToString());
                sql = sql.Replace("%RULE_MODULE%", EscapeSqlLiteral(rule_module));
                sql = sql.Replace("%RULE_GROUP%", EscapeSqlLiteral(rule_group));
                sql = sql.Replace("%RULE%", EscapeSqlLiteral(rule));

                if (tran.Cmd != null)
                {
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    tran.Cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Uses the same rule_ended template as RuleEnded, with %SUCCESS% set to 0. The reason is
        /// not escaped like the names: single quotes become double-quote characters and line breaks
        /// become spaces, so "can't\nrun" becomes can"t run. A null reason throws inside the try
        /// and is swallowed, so nothing is logged.
        /// </summary>
        public void RuleFailed(Transaction tran, string rule_module, string rule_group, string rule, string reason)
        {
            try
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_processing.rule_ended.sql");

                sql = sql.Replace("%PROCESSING_ID%", this.processing_id.ToString());
                sql = sql.Replace("%RULE_MODULE%", EscapeSqlLiteral(rule_module));
                sql = sql.Replace("%RULE_GROUP%", EscapeSqlLiteral(rule_group));
                sql = sql.Replace("%RULE%", EscapeSqlLiteral(rule));
                sql = sql.Replace("%REASON%", reason.Replace("'", "\"").Replace('\n', ' ').Replace('\r', ' '));
                sql = sql.Replace("%SUCCESS%", "0");
                if (tran.Cmd != null)
                {
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    tran.Cmd.ExecuteNonQuery();
                }
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Records a successful rule end: %REASON% becomes empty and %SUCCESS% becomes 1.
        /// </summary>
        public void RuleEnded(Transaction tran, string rule_module, string rule_group, string rule)
        {
            try
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_processing.rule_ended.sql");

                sql = sql.Replace("%PROCESSING_ID%", this.processing_id.ToString());
                sql = sql.Replace("%RULE_MODULE%", EscapeSqlLiteral(rule_module));
                sql = sql.Replace("%RULE_GROUP%", EscapeSqlLiteral(rule_group));
                sql = sql.Replace("%RULE%", EscapeSqlLiteral(rule));
                sql = sql.Replace("%REASON%", "");
                sql = sql.Replace("%SUCCESS%", "1");
                if (tran.Cmd != null)
                {
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    tran.Cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a quoted SQL literal, turning O'Brien
        /// into O''Brien. Null passes through as null, and String.Replace with a null replacement
        /// removes the placeholder.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }



	}
}
#pragma warning restore 1591
