namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;

	///<summary>
	/// prod_session: This class is used in the mapping process.
	///</summary>
	[Serializable]
	public class prod_session : Entity<prod_session >
	{
		private System.Int32 m_session_id;
		[SqlField]
		public System.Int32 session_id
		{
			get {
				return m_session_id;
			}
			set {
				m_session_id = value;
				SetProp("session_id");
			}
		}
		public override int  key_id {
			get { 
				return session_id;
			}
			set {
				session_id = value;
			}
		}
		/// <summary>
		/// This stays Guid.Empty until it is assigned or loaded from a row.
		/// </summary>
		private System.Guid m_identifier = default(System.Guid);
		[SqlField]
		public System.Guid identifier
		{
			get {
				return m_identifier;
			}
			set {
				m_identifier = value;
				SetProp("identifier");
			}
		}
		private System.Int32 m_user_id;
		[SqlField]
		public System.Int32 user_id
		{
			get {
				return m_user_id;
			}
			set {
				m_user_id = value;
				SetProp("user_id");
			}
		}
		/// <summary>
		/// A new session starts with login, logoff and timeout all set to the UTC time the object
		/// was created. Loading a row overwrites them.
		/// </summary>
		private System.DateTime m_login_time = System.DateTime.Now.ToUniversalTime();
		[SqlField]
		public System.DateTime login_time
		{
			get {
				return m_login_time;
			}
			set {
				m_login_time = value;
				SetProp("login_time");
			}
		}
		/// <summary>
		/// Although nullable, this starts with a value rather than null. Assign null explicitly to
		/// store no logoff time.
		/// </summary>
		private System.Nullable< System.DateTime > m_logoff_time = new System.Nullable< System.DateTime > ( System.DateTime.Now.ToUniversalTime() );
		[SqlField]
		public System.Nullable< System.DateTime > logoff_time
		{
			get {
				return m_logoff_time;
			}
			set {
				m_logoff_time = value;
				SetProp("logoff_time");
			}
		}
		private System.DateTime m_timeout_time = System.DateTime.Now.ToUniversalTime();
		[SqlField]
		public System.DateTime timeout_time
		{
			get {
				return m_timeout_time;
			}
			set {
				m_timeout_time = value;
				SetProp("timeout_time");
			}
		}
		private System.Int32 m_locale_id;
		[SqlField]
		public System.Int32 locale_id
		{
			get {
				return m_locale_id;
			}
			set {
				m_locale_id = value;
				SetProp("locale_id");
			}
		}
		///<summary>
		/// prod_session(default constructor): This is a default constructor of the prod_session entity.
		///</summary>
		public prod_session()
		{
		}
        /// <summary>
        /// The script IDs are assigned on Entity&lt;prod_session&gt; only once prod_session itself
        /// is first used. Each entity type keeps its own copy.
        /// </summary>
        static prod_session()
        {
            Entity<prod_session>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<prod_session>.CreateSQL = 19923201;
            Entity<prod_session>.RetrieveSQL = 19923457;
            Entity<prod_session>.RetrieveAllSQL = 19923713;
            Entity<prod_session>.RetrieveByValAndSQL = 19923714;
            Entity<prod_session>.RetrieveByValOrSQL = 19923715;
            Entity<prod_session>.UpdateSQL = 19923969;
            Entity<prod_session>.DeleteSQL = 19924225;
        }
		///<summary>
		/// hash (method): Calculate a hash to help determine if the table has changed.
		///</summary>
		public static string Hash( Transaction aTran ) 
		{
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) covers every column, including the three time columns and the
			// identifier. Each row value is scaled by 0x10000 before averaging.
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_session] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object val = aTran.Cmd.ExecuteScalar();
			// An empty table averages to NULL, which is returned as the text "null".
			if (val == System.DBNull.Value) 
			{
				return "null";
			}
			return (string)(val);
		}
		///<summary>
		/// ObjectFactory (method):  This method is used to map the prod_session View.  
		///</summary>
		protected static prod_session ObjectFactory( object[] aValues )
		{
			prod_session tmp = new prod_session();
			tmp.session_id = (System.Int32 )aValues[0];
			tmp.identifier = (System.Guid )aValues[1];
			tmp.user_id = (System.Int32 )aValues[2];
			tmp.login_time = (System.DateTime )aValues[3];
			// Only logoff_time accepts DBNull, which becomes null. Every other column must be
			// non-NULL or its cast throws.
			tmp.logoff_time = aValues[4] == System.DBNull.Value ? null : new System.Nullable<System.DateTime> ((System.DateTime)aValues[4]);
			tmp.timeout_time = (System.DateTime )aValues[5];
			tmp.locale_id = (System.Int32 )aValues[6];
			return tmp;
		}
		///<summary>
		/// BindParams (method): Bind data members to the parameters of a SQL object in preparation for Insert or Update
		///</summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@session_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@identifier", DbType.Guid, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@login_time", DbType.DateTime, 0 );
			EntityBase.BindParam( aTran, "@logoff_time", DbType.DateTime, 0 );
			EntityBase.BindParam( aTran, "@timeout_time", DbType.DateTime, 0 );
			EntityBase.BindParam( aTran, "@locale_id", DbType.Int32, 0 );
		}
		///<summary>
		/// Marshal (method): Map data members to the fields of a SQL record in preparation for Insert or Update.
		///</summary>
		protected override void Marshal(Transaction aTran)
		{
			// These ordinals follow ObjectFactory's column order. Ordinal 4 passes a
			// Nullable<DateTime>.
			Marshal( aTran, 0, this.session_id );
			Marshal( aTran, 1, this.identifier );
			Marshal( aTran, 2, this.user_id );
			Marshal( aTran, 3, this.login_time );
			Marshal( aTran, 4, this.logoff_time );
			Marshal( aTran, 5, this.timeout_time );
			Marshal( aTran, 6, this.locale_id );
		}
		///<summary>
		/// Unmarshal (method): Unmap fields of a SQL reader into the data members of this class.
		///</summary>
		protected override void Unmarshal(Transaction aTran)
		{
			// This fills the backing fields directly, so SetProp is not called for rows loaded
			// here.
			Unmarshal( aTran, ref m_session_id, 0 );
			Unmarshal( aTran, ref m_identifier, 1 );
			Unmarshal( aTran, ref m_user_id, 2 );
			Unmarshal( aTran, ref m_login_time, 3 );
			Unmarshal( aTran, ref m_logoff_time, 4 );
			Unmarshal( aTran, ref m_timeout_time, 5 );
			Unmarshal( aTran, ref m_locale_id, 6 );
		}
		///<summary>
		/// RetrieveAll (method): Retrieve all rows from the database and populate collection.
		///</summary>
		public static  prod_session[] RetrieveAll( Transaction aTran )
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<prod_session>.Namespace, Entity<prod_session>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return Entity<prod_session>.ExecuteAndConstructArray( aTran );
		}
	}
}
