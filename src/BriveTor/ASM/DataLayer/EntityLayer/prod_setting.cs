namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;

	///<summary>
	/// prod_setting: This class is used in the mapping process.
	///</summary>
	[Serializable]
	public class prod_setting : Entity<prod_setting >
	{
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
		public override int  key_id {
			get { 
				return setting_id;
			}
			set {
				setting_id = value;
			}
		}
		private System.String m_setting;
		[SqlField]
		public System.String setting
		{
			get {
				return m_setting;
			}
			set {
				m_setting = value;
				SetProp("setting");
			}
		}
		///<summary>
		/// prod_setting(default constructor): This is a default constructor of the prod_setting entity.
		///</summary>
		public prod_setting()
		{
		}
        /// <summary>
        /// The script IDs are assigned on Entity&lt;prod_setting&gt; only once prod_setting itself
        /// is first used. Each entity type keeps its own copy.
        /// </summary>
        static prod_setting()
        {
            Entity<prod_setting>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<prod_setting>.CreateSQL = 19988737;
            Entity<prod_setting>.RetrieveSQL = 19988993;
            Entity<prod_setting>.RetrieveAllSQL = 19989249;
            Entity<prod_setting>.RetrieveByValAndSQL = 19989250;
            Entity<prod_setting>.RetrieveByValOrSQL = 19989251;
            Entity<prod_setting>.UpdateSQL = 19989505;
            Entity<prod_setting>.DeleteSQL = 19989761;
        }
		///<summary>
		/// hash (method): Calculate a hash to help determine if the table has changed.
		///</summary>
		public static string Hash( Transaction aTran ) 
		{
			aTran.CreateCommand();
			// Each row checksum is scaled by 0x10000 and averaged. A row checksum of 2 contributes
			// 131072, and an empty table returns "null".
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_setting] WITH (nolock)";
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
		/// ObjectFactory (method):  This method is used to map the prod_setting View.  
		///</summary>
		protected static prod_setting ObjectFactory( object[] aValues )
		{
			prod_setting tmp = new prod_setting();
			tmp.setting_id = (System.Int32 )aValues[0];
			// A NULL setting column makes the string cast throw.
			tmp.setting = (System.String )aValues[1];
			return tmp;
		}
		///<summary>
		/// BindParams (method): Bind data members to the parameters of a SQL object in preparation for Insert or Update
		///</summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@setting_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@setting", DbType.String, 256 );
		}
		///<summary>
		/// Marshal (method): Map data members to the fields of a SQL record in preparation for Insert or Update.
		///</summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal( aTran, 0, this.setting_id );
			Marshal( aTran, 1, this.setting );
		}
		///<summary>
		/// Unmarshal (method): Unmap fields of a SQL reader into the data members of this class.
		///</summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal( aTran, ref m_setting_id, 0 );
			Unmarshal( aTran, ref m_setting, 1 );
		}
		///<summary>
		/// RetrieveAll (method): Retrieve all rows from the database and populate collection.
		///</summary>
		public static  prod_setting[] RetrieveAll( Transaction aTran )
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			// A new command from the provider factory replaces the transaction's current one
			// before the script is attached.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<prod_setting>.Namespace, Entity<prod_setting>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return Entity<prod_setting>.ExecuteAndConstructArray( aTran );
		}
		///<summary>
		/// FindBy_Setting: Find the Mapping Object(s) of IX_prod_setting.
		///</summary>
		public prod_setting FindBySetting( Transaction tr)
		{
			// The clause is built from setting, so a null value is rejected before any query runs.
			if (setting == null)
				throw new System.ArgumentException("Please fill in the setting field");

			ClauseBuilder builder = new ClauseBuilder((EntityBase)this);
			// This searches by this object's current setting and returns the first row found, or
			// null when none match. Any further matches are dropped.
			prod_setting [] rval = LookupWhere(tr, builder.MakeClause( "setting", "=", setting ) );
			if (rval.Length > 0)
				return rval[0];
			return null;
		}
		///<summary>
		/// FindBy_Setting_ID: Find the Mapping Object(s) of Primary Key.
		///</summary>
		public prod_setting FindBySettingID( Transaction tr)
		{
			// There is no guard here. An unset setting_id is 0, so the search looks for id 0.
			ClauseBuilder builder = new ClauseBuilder((EntityBase)this);
			prod_setting [] rval = LookupWhere(tr, builder.MakeClause( "setting_id", "=", setting_id ) );
			if (rval.Length > 0)
				return rval[0];
			return null;
		}
	}
}
