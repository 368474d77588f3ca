/*
 * Maps rows of the two-column msi_any_data_type table, an id and a name, to objects and back.
 * ObjectFactory, BindParams, Marshal and Unmarshal all use id at position 0 and name at position
 * 1. RetrieveAll returns the full table, and Hash gives a checksum string.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [System.Serializable()]
	public class msi_any_data_type : Entity< msi_any_data_type >
	{
		#region Private Data
		private int     m_data_type_id;
        private string  m_name;
		
		#endregion

		#region Public Properties
		/// <summary>
		/// key_id exposes data_type_id to the base class; setting it goes through the property
		/// setter and SetProp.
		/// </summary>
		public override int key_id { get { return this.data_type_id ; } set { this.data_type_id = value ; } }
	    [SqlField()]
		public int    data_type_id { get { return this.m_data_type_id ; } set { this.m_data_type_id = value; SetProp( "data_type_id" ); } }
	    [SqlField()]
        public string name { get { return this.m_name ; } set { this.m_name = value; SetProp( "name" ); } }
		#endregion

		#region CTOR
		public msi_any_data_type()
		{
		}
		#endregion

		 
		#region Hash
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
			// AVG truncates BIGINT averages, so checksums are scaled by 65536 first. Checksums 10
			// and 11 give 688128 (10.5 × 65536) rather than 10.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_data_type] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object checksum = aTran.Cmd.ExecuteScalar();
            // With no rows, AVG returns NULL and the method returns "null".
            if( (checksum == System.DBNull.Value) ) return "null";
            return (string)checksum;
        }
        #endregion

		#region DB interface
		protected static msi_any_data_type ObjectFactory( object[] aValues )
		{
			msi_any_data_type newObj     = new msi_any_data_type();
            newObj.data_type_id          = (int)aValues[ 0 ];
            // name is cast without a DBNull check, so a missing name raises InvalidCastException.
            newObj.name                  = (string)aValues[ 1 ];
            return newObj;
		}
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@data_type_id", System.Data.DbType.Int32, 0 );
			// The name parameter is bound with length 128.
			EntityBase.BindParam( aTran, "@name", System.Data.DbType.String, 128 );
		}
		protected override void Marshal( Transaction aTran )
		{
            Marshal( aTran, 0, data_type_id );
			Marshal( aTran, 1, name );
		}
		protected override void Unmarshal( Transaction aTran )
		{
            // Unmarshal fills the fields directly, skipping the SetProp calls the setters make.
            Unmarshal( aTran, ref m_data_type_id, 0 );
			Unmarshal( aTran, ref m_name, 1 );
		}
		public static msi_any_data_type[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		
		static msi_any_data_type()
		{
             // These keys choose the SQL scripts in SqlScripts; RetrieveAll uses Namespace and
             // RetrieveAllSQL.
             Namespace = SqlScripts.BriveTorNamespace;
             CreateSQL = 10813697;
             RetrieveSQL = 10813953;
             RetrieveAllSQL = 10814209;
             RetrieveByValAndSQL = 10814210;
             RetrieveByValOrSQL = 10814211;
             UpdateSQL = 10814465;
             DeleteSQL = 10814721;
		}
        #endregion
	}
}
