/*
 * Maps rows of the msi_any_row table: each row ties a table application id, a row number and a
 * column id to an optional value id. Identity is a 64-bit row_id, so the entity uses long_key_id
 * and rejects the int key_id. ObjectFactory, BindParams, Marshal and Unmarshal share the column
 * order 0 to 4. RetrieveAll loads every row, and Hash condenses the table into one string.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [System.Serializable()]
	public class msi_any_row : Entity< msi_any_row >
	{
		#region Private Data
		private long    m_row_id;
        private int     m_table_application_id;
        private long    m_row;
        private int     m_column_id;
        private int?    m_value_id = null;
		
		#endregion

		#region Public Properties
		/// <summary>
		/// row_id is a long and cannot fit key_id, so any read or write of key_id throws
		/// NotSupportedException.
		/// </summary>
		public override int key_id { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
		/// <summary>
		/// long_key_id carries the key instead; setting it goes through row_id and so calls
		/// SetProp.
		/// </summary>
		public override long long_key_id { get { return this.row_id ; } set { this.row_id = value ; } }
	    [SqlField()]
		public long    row_id { get { return this.m_row_id ; } set { this.m_row_id = value; SetProp( "row_id" ); } }
	    [SqlField()]
        public int    table_application_id { get { return this.m_table_application_id ; } set { this.m_table_application_id = value; SetProp( "table_application_id" ); } }
		[SqlField()]
		public long  row { get { return this.m_row ; } set { this.m_row = value; SetProp( "row" ); } }
	    [SqlField()]
        public int    column_id { get { return this.m_column_id ; } set { this.m_column_id = value; SetProp( "column_id" ); } }
		[SqlField()]
		public int? value_id { get { return this.m_value_id ; } set { this.m_value_id = value; SetProp( "value_id" ); } }
		#endregion

		#region CTOR
		public msi_any_row()
		{
		}
		#endregion

		 
		#region Hash
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
			// As in the other entities, the checksum is scaled by 0x10000 before AVG so the
			// truncated average keeps a fraction. Checksums 2 and 3 give 163840 (2.5 × 65536).
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_row] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object checksum = aTran.Cmd.ExecuteScalar();
            if( (checksum == System.DBNull.Value) ) return "null";
            return (string)checksum;
        }
        #endregion

		#region DB interface
		protected static msi_any_row ObjectFactory( object[] aValues )
		{
			msi_any_row newObj     = new msi_any_row();
            // Unboxing needs the exact boxed type, so row_id and row must come back as boxed long
            // values; a boxed int would throw InvalidCastException.
            newObj.row_id          = (long)aValues[ 0 ];
            newObj.table_application_id = (int)aValues[ 1 ];
            newObj.row             = (long)aValues[ 2 ];
            newObj.column_id       = (int)aValues[ 3 ];
            // value_id is the only column here that may be DBNull and then stays null.
            newObj.value_id        = ( aValues[ 4 ] != System.DBNull.Value ) ? (int?)aValues[ 4 ] : null;
            return newObj;
		}
		protected static void BindParams( Transaction aTran )
		{
			// row_id and row are bound as Int64 to match their long properties; the other three
			// parameters are Int32.
			EntityBase.BindParam( aTran, "@row_id", System.Data.DbType.Int64, 0 );
			EntityBase.BindParam( aTran, "@table_application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@row", System.Data.DbType.Int64, 0 );
			EntityBase.BindParam( aTran, "@column_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@value_id", System.Data.DbType.Int32, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
            Marshal( aTran, 0, row_id );
			Marshal( aTran, 1, table_application_id );
			Marshal( aTran, 2, row );
			Marshal( aTran, 3, column_id );
			Marshal( aTran, 4, value_id );
		}
		protected override void Unmarshal( Transaction aTran )
		{
            // Unmarshal writes the two long fields and the nullable value_id by ref at the same
            // positions Marshal uses.
            Unmarshal( aTran, ref m_row_id, 0 );
			Unmarshal( aTran, ref m_table_application_id, 1 );
			Unmarshal( aTran, ref m_row, 2 );
			Unmarshal( aTran, ref m_column_id, 3 );
			Unmarshal( aTran, ref m_value_id, 4 );
		}
		public static msi_any_row[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		
		static msi_any_row()
		{
             // Set before the first use of this class's static members, so RetrieveAll can always
             // resolve its script.
             Namespace = SqlScripts.BriveTorNamespace;
             CreateSQL = 10879233;
             RetrieveSQL = 10879489;
             RetrieveAllSQL = 10879745;
             RetrieveByValAndSQL = 10879746;
             RetrieveByValOrSQL = 10879747;
             UpdateSQL = 10880001;
             DeleteSQL = 10880257;
		}
        #endregion
	}
}
