namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;

	///<summary>
	/// prod_service: This class is used in the mapping process.
	///</summary>
	[Serializable]
	public class prod_service : Entity<prod_service >
	{
		private System.Int32 m_service_id;
		[SqlField]
		public System.Int32 service_id
		{
			get {
				return m_service_id;
			}
			set {
				m_service_id = value;
				SetProp("service_id");
			}
		}
		/// <summary>
		/// key_id maps to service_id through the property setter, so SetProp still sees a key
		/// change.
		/// </summary>
		public override int  key_id {
			get { 
				return service_id;
			}
			set {
				service_id = value;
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
		///<summary>
		/// prod_service(default constructor): This is a default constructor of the prod_service entity.
		///</summary>
		public prod_service()
		{
		}
        /// <summary>
        /// The script IDs are assigned on Entity&lt;prod_service&gt; only once prod_service itself
        /// is first used. Each entity type keeps its own copy of these statics.
        /// </summary>
        static prod_service()
        {
            Entity<prod_service>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<prod_service>.CreateSQL = 19857665;
            Entity<prod_service>.RetrieveSQL = 19857921;
            Entity<prod_service>.RetrieveAllSQL = 19858177;
            Entity<prod_service>.RetrieveByValAndSQL = 19858178;
            Entity<prod_service>.RetrieveByValOrSQL = 19858179;
            Entity<prod_service>.UpdateSQL = 19858433;
            Entity<prod_service>.DeleteSQL = 19858689;
        }
		///<summary>
		/// hash (method): Calculate a hash to help determine if the table has changed.
		///</summary>
		public static string Hash( Transaction aTran ) 
		{
			aTran.CreateCommand();
			// Row checksums are scaled by 0x10000 and averaged. A row checksum of 5 contributes
			// 327680, and an empty table gives NULL.
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_service] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object val = aTran.Cmd.ExecuteScalar();
			// An empty table comes back as the text "null".
			if (val == System.DBNull.Value) 
			{
				return "null";
			}
			return (string)(val);
		}
		///<summary>
		/// ObjectFactory (method):  This method is used to map the prod_service View.  
		///</summary>
		protected static prod_service ObjectFactory( object[] aValues )
		{
			prod_service tmp = new prod_service();
			tmp.service_id = (System.Int32 )aValues[0];
			// There are only two columns. A NULL name makes the string cast throw.
			tmp.name = (System.String )aValues[1];
			return tmp;
		}
		///<summary>
		/// BindParams (method): Bind data members to the parameters of a SQL object in preparation for Insert or Update
		///</summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@service_id", DbType.Int32, 0 );
			// The name parameter is declared at 128, smaller than the 512 used for role names.
			EntityBase.BindParam( aTran, "@name", DbType.String, 128 );
		}
		///<summary>
		/// Marshal (method): Map data members to the fields of a SQL record in preparation for Insert or Update.
		///</summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal( aTran, 0, this.service_id );
			Marshal( aTran, 1, this.name );
		}
		///<summary>
		/// Unmarshal (method): Unmap fields of a SQL reader into the data members of this class.
		///</summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal( aTran, ref m_service_id, 0 );
			Unmarshal( aTran, ref m_name, 1 );
		}
		///<summary>
		/// RetrieveAll (method): Retrieve all rows from the database and populate collection.
		///</summary>
		public static  prod_service[] RetrieveAll( Transaction aTran )
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<prod_service>.Namespace, Entity<prod_service>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return Entity<prod_service>.ExecuteAndConstructArray( aTran );
		}
	}
}
