/*
 * Holds one perf_object record, an integer object_id key and a string identifier, as an entity
 * built on the generic Entity base. The static constructor sets the script ids, and RetrieveAll
 * looks up its query text with the RetrieveAll id. BindParams, Marshal and Unmarshal all move the
 * two columns by position 0 and 1, and ObjectFactory reads a row of values in that same order.
 * Hash runs its own inline query and returns one summary value over the whole perf_object table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	[ Serializable() ]
	public class perf_object : Entity<perf_object>
	{
		private int m_object_id;
		private string m_identifier;
		public override int key_id { get { return object_id; } set { object_id = value; } }
		[ SqlField() ] public int object_id
		{
			get { return m_object_id; }
			set { m_object_id = value; SetProp( "object_id" ); }
		}
		[ SqlField() ] public string identifier
		{
			get { return m_identifier; }
			set { m_identifier = value; SetProp( "identifier" ); }
		}
		public perf_object() : base() { }
		static perf_object()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x010B0101;
			RetrieveSQL = 0x010B0201;
			RetrieveAllSQL = 0x010B0301;
			RetrieveByValAndSQL = 0x010B0302;
			RetrieveByValOrSQL = 0x010B0303;
			UpdateSQL = 0x010B0401;
			DeleteSQL = 0x010B0501;
		}
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM(*) is widened to BIGINT and multiplied by 0x10000 before
            // the integer AVG, so fractions of the average survive. For example, checksums 1 and 2
            // average to 98304 instead of truncating to 1. WITH (nolock) reads without shared
            // locks, so rows that are not yet committed can count.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_object] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == result )
				return "null";
				
			return (string)result;
		}
		protected static perf_object ObjectFactory( object[] aValues )
		{
			perf_object entity = new perf_object();
			entity.object_id = (int)aValues[ 0 ];
			entity.identifier = (string)aValues[ 1 ];
			return entity;
		}
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@object_id", DbType.Int32, 0 );
			BindParam( aTran, "@identifier", DbType.String, 128 );
		}
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, m_object_id );
			base.Marshal( aTran, 1, m_identifier );
		}
		protected override void Unmarshal( Transaction aTran ) 
		{
			base.Unmarshal( aTran, ref m_object_id, 0 );
			base.Unmarshal( aTran, ref m_identifier, 1 );
		}
		public static perf_object[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( perf_object.Namespace, perf_object.RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
	}
}
