/*
 * Maps rows of the msi_any_column table, which hold a name, a data type id, an optional size limit
 * and three flags. ObjectFactory turns a positional value array into an object through the
 * property setters, and BindParams, Marshal and Unmarshal share one column order from 0 to 6.
 * RetrieveAll returns every row, and Hash gives one checksum string for the table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [System.Serializable()]
	public class msi_any_column : Entity< msi_any_column >
	{
		#region Private Data
		private int     m_column_id;
        private string  m_name;
        private int     m_data_type_id;
        /// <summary>
        /// Null means no size limit was stored; it is the only column of this entity that may be
        /// DBNull.
        /// </summary>
        private int?    m_size_limit = null;
        private bool    m_localizable;
        private bool    m_nullable;
        private bool    m_temporary;
		
		#endregion

		#region Public Properties
		/// <summary>
		/// key_id forwards to column_id, so the base class identifies objects by that column.
		/// </summary>
		public override int key_id { get { return this.column_id ; } set { this.column_id = value ; } }
	    [SqlField()]
		public int    column_id { get { return this.m_column_id ; } set { this.m_column_id = value; SetProp( "column_id" ); } }
	    [SqlField()]
        public string name { get { return this.m_name ; } set { this.m_name = value; SetProp( "name" ); } }
	    [SqlField()]
        public int    data_type_id { get { return this.m_data_type_id ; } set { this.m_data_type_id = value; SetProp( "data_type_id" ); } }
		[SqlField()]
		public int? size_limit { get { return this.m_size_limit ; } set { this.m_size_limit = value; SetProp( "size_limit" ); } }
	    [SqlField()]
        public bool   localizable { get { return this.m_localizable ; } set { this.m_localizable = value; SetProp( "localizable" ); } }
	    [SqlField()]
        public bool   nullable { get { return this.m_nullable ; } set { this.m_nullable = value; SetProp( "nullable" ); } }
	    [SqlField()]
        public bool   temporary { get { return this.m_temporary ; } set { this.m_temporary = value; SetProp( "temporary" ); } }
		#endregion

		#region CTOR
		public msi_any_column()
		{
		}
		#endregion

		 
		#region Hash
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
			// Scaling by 0x10000 keeps fractional precision that integer AVG would drop: three
			// rows with checksums 0, 0 and 1 average to 0 unscaled but to 21845 scaled (65536 / 3,
			// truncated).
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_column] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object checksum = aTran.Cmd.ExecuteScalar();
            // The "null" string marks an empty table, since AVG of no rows is NULL.
            if( (checksum == System.DBNull.Value) ) return "null";
            return (string)checksum;
        }
        #endregion

		#region DB interface
		protected static msi_any_column ObjectFactory( object[] aValues )
		{
			msi_any_column newObj     = new msi_any_column();
            newObj.column_id          = (int)aValues[ 0 ];
            // name has no DBNull check, so a NULL name in the database throws InvalidCastException
            // here.
            newObj.name               = (string)aValues[ 1 ];
            newObj.data_type_id       = (int)aValues[ 2 ];
            // Unboxing with (int?) accepts a boxed int, so a stored 255 becomes size_limit 255.
            newObj.size_limit         = ( aValues[ 3 ] != System.DBNull.Value ) ? (int?)aValues[ 3 ] : null;
            // The three flags are unboxed as bool and require a non-null boolean column value.
            newObj.localizable        = (bool)aValues[ 4 ];
            newObj.nullable           = (bool)aValues[ 5 ];
            newObj.temporary          = (bool)aValues[ 6 ];
            return newObj;
		}
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@column_id", System.Data.DbType.Int32, 0 );
			// name is bound as a string of length 128; the integer and Boolean parameters pass
			// size 0.
			EntityBase.BindParam( aTran, "@name", System.Data.DbType.String, 128 );
			EntityBase.BindParam( aTran, "@data_type_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@size_limit", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@localizable", System.Data.DbType.Boolean, 0 );
			EntityBase.BindParam( aTran, "@nullable", System.Data.DbType.Boolean, 0 );
			EntityBase.BindParam( aTran, "@temporary", System.Data.DbType.Boolean, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
            Marshal( aTran, 0, column_id );
			Marshal( aTran, 1, name );
			Marshal( aTran, 2, data_type_id );
			Marshal( aTran, 3, size_limit );
			Marshal( aTran, 4, localizable );
			Marshal( aTran, 5, nullable );
			Marshal( aTran, 6, temporary );
		}
		protected override void Unmarshal( Transaction aTran )
		{
            // Index 3 writes the nullable field by ref, so a null size limit can come back from
            // the command.
            Unmarshal( aTran, ref m_column_id, 0 );
			Unmarshal( aTran, ref m_name, 1 );
			Unmarshal( aTran, ref m_data_type_id, 2 );
			Unmarshal( aTran, ref m_size_limit, 3 );
			Unmarshal( aTran, ref m_localizable, 4 );
			Unmarshal( aTran, ref m_nullable, 5 );
			Unmarshal( aTran, ref m_temporary, 6 );
		}
		public static msi_any_column[] RetrieveAll( Transaction aTran )
		{
			// Replacing aTran.Cmd leaves the command that RetrieveAll builds as the one the
			// transaction uses for the query.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		
		static msi_any_column()
		{
             // Runs before this class's static methods are first used, so RetrieveAll's
             // GetSqlScript call has the keys it needs.
             Namespace = SqlScripts.BriveTorNamespace;
             CreateSQL = 10748161;
             RetrieveSQL = 10748417;
             RetrieveAllSQL = 10748673;
             RetrieveByValAndSQL = 10748674;
             RetrieveByValOrSQL = 10748675;
             UpdateSQL = 10748929;
             DeleteSQL = 10749185;
		}
        #endregion
	}
}
