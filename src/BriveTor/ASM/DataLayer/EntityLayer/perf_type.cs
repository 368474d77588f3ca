/*
 * Holds one perf_type record, an integer type_id key and a string identifier of up to 128
 * characters, as an entity on the generic Entity base. The script ids set in the static
 * constructor let RetrieveAll load its query text from SqlScripts. The two columns move by
 * positions 0 and 1 in binding, marshalling and row construction alike. Hash summarizes the whole
 * perf_type table as one checksum-average string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	[ Serializable() ]
	public class perf_type : Entity<perf_type>
	{
		private int m_type_id;
		private string m_identifier;
		public override int key_id { get { return type_id; } set { type_id = value; } }
		[ SqlField() ] public int type_id
		{
			get { return m_type_id; }
			set { m_type_id = value; SetProp( "type_id" ); }
		}
		[ SqlField() ] public string identifier
		{
			get { return m_identifier; }
			set { m_identifier = value; SetProp( "identifier" ); }
		}
		public perf_type() : base() { }
		/// <summary>
		/// Each statement stores the script id for one operation under the shared namespace.
		/// </summary>
		static perf_type()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x010F0101;
			RetrieveSQL = 0x010F0201;
			RetrieveAllSQL = 0x010F0301;
			RetrieveByValAndSQL = 0x010F0302;
			RetrieveByValOrSQL = 0x010F0303;
			UpdateSQL = 0x010F0401;
			DeleteSQL = 0x010F0501;
		}
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_type] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == result )
				return "null";
				
			return (string)result;
		}
		protected static perf_type ObjectFactory( object[] aValues )
		{
			// Values go through the property setters, so each assignment also calls SetProp.
			perf_type entity = new perf_type();
			entity.type_id = (int)aValues[ 0 ];
			entity.identifier = (string)aValues[ 1 ];
			return entity;
		}
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@type_id", DbType.Int32, 0 );
			BindParam( aTran, "@identifier", DbType.String, 128 );
		}
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, m_type_id );
			base.Marshal( aTran, 1, m_identifier );
		}
		protected override void Unmarshal( Transaction aTran ) 
		{
			base.Unmarshal( aTran, ref m_type_id, 0 );
			base.Unmarshal( aTran, ref m_identifier, 1 );
		}
		public static perf_type[] RetrieveAll( Transaction aTran )
		{
			// Builds a fresh command from the provider factory, loads the RetrieveAll script text
			// by namespace and id, and hands the command to ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( perf_type.Namespace, perf_type.RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
	}
}
