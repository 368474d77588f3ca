namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;

	///<summary>
	/// prod_role: This class is used in the mapping process.
	///</summary>
	[Serializable]
	public class prod_role : Entity<prod_role >
	{
		private System.Int32 m_role_id;
		[SqlField]
		public System.Int32 role_id
		{
			get {
				return m_role_id;
			}
			set {
				m_role_id = value;
				SetProp("role_id");
			}
		}
		public override int  key_id {
			get { 
				return role_id;
			}
			set {
				role_id = value;
			}
		}
		private System.String m_name;
		[SqlField]
		public System.String name
		{
			get {
				return m_name;
			}
			set {
				m_name = value;
				SetProp("name");
			}
		}
		private System.String m_description;
		[SqlField]
		public System.String description
		{
			get {
				return m_description;
			}
			set {
				m_description = value;
				SetProp("description");
			}
		}
		private System.Boolean m_system;
		[SqlField]
		public System.Boolean system
		{
			get {
				return m_system;
			}
			set {
				m_system = value;
				SetProp("system");
			}
		}
		///<summary>
		/// prod_role(default constructor): This is a default constructor of the prod_role entity.
		///</summary>
		public prod_role()
		{
		}
        /// <summary>
        /// The script IDs are stored on Entity&lt;prod_role&gt;, which is a separate closed type
        /// for each entity, so every entity keeps its own set. They are assigned only once
        /// prod_role itself is first used. Reading the Entity&lt;prod_role&gt; statics before that
        /// still finds them unset.
        /// </summary>
        static prod_role()
        {
            Entity<prod_role>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<prod_role>.CreateSQL = 19726593;
            Entity<prod_role>.RetrieveSQL = 19726849;
            Entity<prod_role>.RetrieveAllSQL = 19727105;
            Entity<prod_role>.RetrieveByValAndSQL = 19727106;
            Entity<prod_role>.RetrieveByValOrSQL = 19727107;
            Entity<prod_role>.UpdateSQL = 19727361;
            Entity<prod_role>.DeleteSQL = 19727617;
        }
		///<summary>
		/// hash (method): Calculate a hash to help determine if the table has changed.
		///</summary>
		public static string Hash( Transaction aTran ) 
		{
			aTran.CreateCommand();
			// Each row's BINARY_CHECKSUM is widened to BIGINT and scaled by 0x10000 before
			// averaging. For example, a row checksum of 3 contributes 196608. An empty table
			// averages to NULL.
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_role] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object val = aTran.Cmd.ExecuteScalar();
			// The NULL from an empty table is returned as the text "null" rather than a null
			// reference.
			if (val == System.DBNull.Value) 
			{
				return "null";
			}
			return (string)(val);
		}
		///<summary>
		/// ObjectFactory (method):  This method is used to map the prod_role View.  
		///</summary>
		protected static prod_role ObjectFactory( object[] aValues )
		{
			prod_role tmp = new prod_role();
			// The indexes follow the view's column order. A NULL name or description column makes
			// its string cast throw.
			tmp.role_id = (System.Int32 )aValues[0];
			tmp.name = (System.String )aValues[1];
			tmp.description = (System.String )aValues[2];
			tmp.system = (System.Boolean )aValues[3];
			return tmp;
		}
		///<summary>
		/// BindParams (method): Bind data members to the parameters of a SQL object in preparation for Insert or Update
		///</summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@role_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@name", DbType.String, 512 );
			EntityBase.BindParam( aTran, "@description", DbType.String, 512 );
			EntityBase.BindParam( aTran, "@system", DbType.Boolean, 0 );
		}
		///<summary>
		/// Marshal (method): Map data members to the fields of a SQL record in preparation for Insert or Update.
		///</summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal( aTran, 0, this.role_id );
			Marshal( aTran, 1, this.name );
			Marshal( aTran, 2, this.description );
			Marshal( aTran, 3, this.system );
		}
		///<summary>
		/// Unmarshal (method): Unmap fields of a SQL reader into the data members of this class.
		///</summary>
		protected override void Unmarshal(Transaction aTran)
		{
			// This writes the backing fields directly, so rows loaded here skip SetProp, unlike
			// rows built by ObjectFactory.
			Unmarshal( aTran, ref m_role_id, 0 );
			Unmarshal( aTran, ref m_name, 1 );
			Unmarshal( aTran, ref m_description, 2 );
			Unmarshal( aTran, ref m_system, 3 );
		}
		///<summary>
		/// RetrieveAll (method): Retrieve all rows from the database and populate collection.
		///</summary>
		public static  prod_role[] RetrieveAll( Transaction aTran )
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<prod_role>.Namespace, Entity<prod_role>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return Entity<prod_role>.ExecuteAndConstructArray( aTran );
		}
	}
}
