namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;

	///<summary>
	/// prod_role_setting: This class is used in the mapping process.
	///</summary>
	[Serializable]
	public class prod_role_setting : Entity<prod_role_setting >
	{
		private System.Int32 m_role_setting_id;
		[SqlField]
		public System.Int32 role_setting_id
		{
			get {
				return m_role_setting_id;
			}
			set {
				m_role_setting_id = value;
				SetProp("role_setting_id");
			}
		}
		public override int  key_id {
			get { 
				return role_setting_id;
			}
			set {
				// Setting key_id goes through the role_setting_id property, so SetProp still
				// receives "role_setting_id".
				role_setting_id = value;
			}
		}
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
		private System.Int32 m_setting_id;
		[SqlField]
		public System.Int32 setting_id
		{
			get {
				return m_setting_id;
			}
			set {
				m_setting_id = value;
				SetProp("setting_id");
			}
		}
		private System.String m_value;
		[SqlField]
		public System.String value
		{
			get {
				return m_value;
			}
			set {
				m_value = value;
				SetProp("value");
			}
		}
		///<summary>
		/// prod_role_setting(default constructor): This is a default constructor of the prod_role_setting entity.
		///</summary>
		public prod_role_setting()
		{
		}
        /// <summary>
        /// The script IDs are stored on Entity&lt;prod_role_setting&gt;, one closed generic type
        /// per entity. They are assigned only once prod_role_setting itself is first used, not when
        /// the Entity&lt;prod_role_setting&gt; statics alone are read.
        /// </summary>
        static prod_role_setting()
        {
            Entity<prod_role_setting>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<prod_role_setting>.CreateSQL = 19792129;
            Entity<prod_role_setting>.RetrieveSQL = 19792385;
            Entity<prod_role_setting>.RetrieveAllSQL = 19792641;
            Entity<prod_role_setting>.RetrieveByValAndSQL = 19792642;
            Entity<prod_role_setting>.RetrieveByValOrSQL = 19792643;
            Entity<prod_role_setting>.UpdateSQL = 19792897;
            Entity<prod_role_setting>.DeleteSQL = 19793153;
        }
		///<summary>
		/// hash (method): Calculate a hash to help determine if the table has changed.
		///</summary>
		public static string Hash( Transaction aTran ) 
		{
			aTran.CreateCommand();
			// This uses the same checksum average as the other tables. A row checksum of -2
			// contributes -131072, and an empty table yields NULL, which is returned as "null".
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_role_setting] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object val = aTran.Cmd.ExecuteScalar();
			if (val == System.DBNull.Value) 
			{
				return "null";
			}
			return (string)(val);
		}
		///<summary>
		/// ObjectFactory (method):  This method is used to map the prod_role_setting View.  
		///</summary>
		protected static prod_role_setting ObjectFactory( object[] aValues )
		{
			prod_role_setting tmp = new prod_role_setting();
			tmp.role_setting_id = (System.Int32 )aValues[0];
			tmp.role_id = (System.Int32 )aValues[1];
			tmp.setting_id = (System.Int32 )aValues[2];
			// The three ids and value are read by position. A NULL in any of them makes its cast
			// throw, including the string cast for value.
			tmp.value = (System.String )aValues[3];
			return tmp;
		}
		///<summary>
		/// BindParams (method): Bind data members to the parameters of a SQL object in preparation for Insert or Update
		///</summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@role_setting_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@role_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@setting_id", DbType.Int32, 0 );
			// The int.MaxValue size gives value the largest declarable length, unlike the 512 used
			// for role names.
			EntityBase.BindParam( aTran, "@value", DbType.String, int.MaxValue );
		}
		///<summary>
		/// Marshal (method): Map data members to the fields of a SQL record in preparation for Insert or Update.
		///</summary>
		protected override void Marshal(Transaction aTran)
		{
			// These ordinals follow the order of BindParams and of ObjectFactory's columns:
			// role_setting_id, role_id, setting_id, value.
			Marshal( aTran, 0, this.role_setting_id );
			Marshal( aTran, 1, this.role_id );
			Marshal( aTran, 2, this.setting_id );
			Marshal( aTran, 3, this.value );
		}
		///<summary>
		/// Unmarshal (method): Unmap fields of a SQL reader into the data members of this class.
		///</summary>
		protected override void Unmarshal(Transaction aTran)
		{
			// This fills the backing fields directly, so SetProp is not called for rows loaded
			// here.
			Unmarshal( aTran, ref m_role_setting_id, 0 );
			Unmarshal( aTran, ref m_role_id, 1 );
			Unmarshal( aTran, ref m_setting_id, 2 );
			Unmarshal( aTran, ref m_value, 3 );
		}
		///<summary>
		/// RetrieveAll (method): Retrieve all rows from the database and populate collection.
		///</summary>
		public static  prod_role_setting[] RetrieveAll( Transaction aTran )
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<prod_role_setting>.Namespace, Entity<prod_role_setting>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return Entity<prod_role_setting>.ExecuteAndConstructArray( aTran );
		}
	}
}
