/*
 * Holds one perf_session record: its key, a sticky_application_id, first and last UTC times, an
 * interval, and a description of up to 512 characters. The static constructor fills in the script
 * ids, and RetrieveAll passes the RetrieveAll id with the namespace to SqlScripts to get its
 * query. Parameters, Marshal and Unmarshal indices, and ObjectFactory positions all use one column
 * order, 0 to 5. Hash computes a table-wide checksum average, with "null" for an empty table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	[ Serializable() ]
	public class perf_session : Entity<perf_session>
	{
		private int m_session_id;
		private int m_sticky_application_id;
		private int m_interval;
		private string m_description;
		/// <summary>
		/// first_time and last_time each read DateTime.Now separately when the object is built, so
		/// their defaults can differ by a tick.
		/// </summary>
		private DateTime m_first_time = DateTime.Now.ToUniversalTime();
		private DateTime m_last_time = DateTime.Now.ToUniversalTime();
		public override int key_id { get { return session_id; } set { session_id = value; } }
		[ SqlField() ] public int session_id
		{
			get { return m_session_id; }
			set { m_session_id = value; SetProp( "session_id" ); }
		}
		[ SqlField() ] public int sticky_application_id
		{
			get { return m_sticky_application_id; }
			set { m_sticky_application_id = value; SetProp( "sticky_application_id" ); }
		}
		[ SqlField() ] public DateTime first_time
		{
			get { return m_first_time; }
			set { m_first_time = value; SetProp( "first_time" ); }
		}
		[ SqlField() ] public DateTime last_time
		{
			get { return m_last_time; }
			set { m_last_time = value; SetProp( "last_time" ); }
		}
		[ SqlField() ] public int interval
		{
			get { return m_interval; }
			set { m_interval = value; SetProp( "interval" ); }
		}
		[ SqlField() ] public string description
		{
			get { return m_description; }
			set { m_description = value; SetProp( "description" ); }
		}
		public perf_session() : base() { }
		/// <summary>
		/// Runs before the first instance is built or RetrieveAll is called, so the script ids are
		/// set by the time GetSqlScript reads RetrieveAllSQL.
		/// </summary>
		static perf_session()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x010D0101;
			RetrieveSQL = 0x010D0201;
			RetrieveAllSQL = 0x010D0301;
			RetrieveByValAndSQL = 0x010D0302;
			RetrieveByValOrSQL = 0x010D0303;
			UpdateSQL = 0x010D0401;
			DeleteSQL = 0x010D0501;
		}
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_session] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == result )
				return "null";
				
			return (string)result;
		}
		protected static perf_session ObjectFactory( object[] aValues )
		{
			perf_session entity = new perf_session();
			entity.session_id = (int)aValues[ 0 ];
			entity.sticky_application_id = (int)aValues[ 1 ];
			entity.first_time = (DateTime)aValues[ 2 ];
			entity.last_time = (DateTime)aValues[ 3 ];
			entity.interval = (int)aValues[ 4 ];
			// A DBNull description fails this cast, so the row must carry a string at position 5.
			entity.description = (string)aValues[ 5 ];
			return entity;
		}
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@session_id", DbType.Int32, 0 );
			BindParam( aTran, "@sticky_application_id", DbType.Int32, 0 );
			BindParam( aTran, "@first_time", DbType.DateTime, 0 );
			BindParam( aTran, "@last_time", DbType.DateTime, 0 );
			BindParam( aTran, "@interval", DbType.Int32, 0 );
			// 512 is the size given for description; the fixed-width types pass 0.
			BindParam( aTran, "@description", DbType.String, 512 );
		}
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, m_session_id );
			base.Marshal( aTran, 1, m_sticky_application_id );
			base.Marshal( aTran, 2, m_first_time );
			base.Marshal( aTran, 3, m_last_time );
			base.Marshal( aTran, 4, m_interval );
			base.Marshal( aTran, 5, m_description );
		}
		protected override void Unmarshal( Transaction aTran ) 
		{
			base.Unmarshal( aTran, ref m_session_id, 0 );
			base.Unmarshal( aTran, ref m_sticky_application_id, 1 );
			base.Unmarshal( aTran, ref m_first_time, 2 );
			base.Unmarshal( aTran, ref m_last_time, 3 );
			base.Unmarshal( aTran, ref m_interval, 4 );
			base.Unmarshal( aTran, ref m_description, 5 );
		}
		public static perf_session[] RetrieveAll( Transaction aTran )
		{
			// A new command replaces whatever aTran.Cmd held before, so earlier command text and
			// parameters do not carry over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( perf_session.Namespace, perf_session.RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
	}
}
