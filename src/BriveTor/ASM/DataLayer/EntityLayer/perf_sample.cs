/*
 * Holds one perf_sample record: its key, an item_id, a UTC timestamp, an is_float flag, and two
 * nullable Int64 values. Columns move by position 0 to 5 through BindParams, Marshal, Unmarshal
 * and ObjectFactory, so those four methods must agree on the order. ObjectFactory alone maps
 * DBNull to null, and only for the two nullable columns. RetrieveAll gets its query text from
 * SqlScripts with the RetrieveAll id set in the static constructor. Hash returns one
 * checksum-average value over the perf_sample table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	[ Serializable() ]
	public class perf_sample : Entity<perf_sample>
	{
		private int m_sample_id;
		private int m_item_id;
		private bool m_is_float;
		/// <summary>
		/// Defaults to the current UTC time when the object is built; ObjectFactory and Unmarshal
		/// overwrite it.
		/// </summary>
		private DateTime m_at = DateTime.Now.ToUniversalTime();
		private Int64? m_int_value = null;
		private Int64? m_float_value = null;
		public override int key_id { get { return sample_id; } set { sample_id = value; } }
		[ SqlField() ] public int sample_id
		{
			get { return m_sample_id; }
			set { m_sample_id = value; SetProp( "sample_id" ); }
		}
		[ SqlField() ] public int item_id
		{
			get { return m_item_id; }
			set { m_item_id = value; SetProp( "item_id" ); }
		}
		[ SqlField() ] public DateTime at
		{
			get { return m_at; }
			set { m_at = value; SetProp( "at" ); }
		}
		[ SqlField() ] public bool is_float
		{
			get { return m_is_float; }
			set { m_is_float = value; SetProp( "is_float" ); }
		}
		[ SqlField() ] public Int64? int_value
		{
			get { return m_int_value; }
			set { m_int_value = value; SetProp( "int_value" ); }
		}
		[ SqlField() ] public Int64? float_value
		{
			get { return m_float_value; }
			set { m_float_value = value; SetProp( "float_value" ); }
		}
		public perf_sample() : base() { }
		static perf_sample()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x010C0101;
			RetrieveSQL = 0x010C0201;
			RetrieveAllSQL = 0x010C0301;
			RetrieveByValAndSQL = 0x010C0302;
			RetrieveByValOrSQL = 0x010C0303;
			UpdateSQL = 0x010C0401;
			DeleteSQL = 0x010C0501;
		}
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_sample] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			// AVG over no rows yields NULL, so an empty table returns the text "null".
			if ( DBNull.Value == result )
				return "null";
				
			return (string)result;
		}
		protected static perf_sample ObjectFactory( object[] aValues )
		{
			perf_sample entity = new perf_sample();
			entity.sample_id = (int)aValues[ 0 ];
			entity.item_id = (int)aValues[ 1 ];
			entity.at = (DateTime)aValues[ 2 ];
			entity.is_float = (bool)aValues[ 3 ];
			// Only positions 4 and 5 are checked for DBNull, and each becomes null here. The other
			// positions must hold non-null values of the cast type, or the cast throws.
			entity.int_value = ( aValues[ 4 ] != DBNull.Value ) ? (Int64?)aValues[ 4 ] : null;
			entity.float_value = ( aValues[ 5 ] != DBNull.Value ) ? (Int64?)aValues[ 5 ] : null;
			return entity;
		}
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@sample_id", DbType.Int32, 0 );
			BindParam( aTran, "@item_id", DbType.Int32, 0 );
			BindParam( aTran, "@at", DbType.DateTime, 0 );
			BindParam( aTran, "@is_float", DbType.Boolean, 0 );
			BindParam( aTran, "@int_value", DbType.Int64, 0 );
			BindParam( aTran, "@float_value", DbType.Int64, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
			// Indices 0 to 5 follow the same column order as BindParams and ObjectFactory, so
			// adding or moving a column means changing all of them together.
			base.Marshal( aTran, 0, m_sample_id );
			base.Marshal( aTran, 1, m_item_id );
			base.Marshal( aTran, 2, m_at );
			base.Marshal( aTran, 3, m_is_float );
			base.Marshal( aTran, 4, m_int_value );
			base.Marshal( aTran, 5, m_float_value );
		}
		protected override void Unmarshal( Transaction aTran ) 
		{
			// Writes the backing fields by ref, so unlike ObjectFactory no SetProp call is made
			// for these values.
			base.Unmarshal( aTran, ref m_sample_id, 0 );
			base.Unmarshal( aTran, ref m_item_id, 1 );
			base.Unmarshal( aTran, ref m_at, 2 );
			base.Unmarshal( aTran, ref m_is_float, 3 );
			base.Unmarshal( aTran, ref m_int_value, 4 );
			base.Unmarshal( aTran, ref m_float_value, 5 );
		}
		public static perf_sample[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( perf_sample.Namespace, perf_sample.RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
	}
}
