/*
 * Holds one perf_threshold record: its key, an algorithm string of up to 50 characters, integer
 * amber and red values, and a peak flag. BindParams, Marshal, Unmarshal and ObjectFactory all use
 * the column order 0 to 4. The script ids set in the static constructor let RetrieveAll fetch its
 * query from SqlScripts and build the result array. Hash runs an inline checksum-average query
 * over the perf_threshold table and returns the value as text.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	[ Serializable() ]
	public class perf_threshold : Entity<perf_threshold>
	{
		private int m_threshold_id;
		private string m_algorithm;
		private int m_amber;
		private int m_red;
		private bool m_peak;
		/// <summary>
		/// key_id forwards to threshold_id, so writes through it also reach SetProp.
		/// </summary>
		public override int key_id { get { return threshold_id; } set { threshold_id = value; } }
		[ SqlField() ] public int threshold_id
		{
			get { return m_threshold_id; }
			set { m_threshold_id = value; SetProp( "threshold_id" ); }
		}
		[ SqlField() ] public string algorithm
		{
			get { return m_algorithm; }
			set { m_algorithm = value; SetProp( "algorithm" ); }
		}
		[ SqlField() ] public int amber
		{
			get { return m_amber; }
			set { m_amber = value; SetProp( "amber" ); }
		}
		[ SqlField() ] public int red
		{
			get { return m_red; }
			set { m_red = value; SetProp( "red" ); }
		}
		[ SqlField() ] public bool peak
		{
			get { return m_peak; }
			set { m_peak = value; SetProp( "peak" ); }
		}
		public perf_threshold() : base() { }
		static perf_threshold()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x010E0101;
			RetrieveSQL = 0x010E0201;
			RetrieveAllSQL = 0x010E0301;
			RetrieveByValAndSQL = 0x010E0302;
			RetrieveByValOrSQL = 0x010E0303;
			UpdateSQL = 0x010E0401;
			DeleteSQL = 0x010E0501;
		}
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_threshold] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			// ExecuteScalar returns the single NVARCHAR value, which the cast below turns into a
			// string. DBNull is filtered out first because it cannot be cast.
			object result = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == result )
				return "null";
				
			return (string)result;
		}
		protected static perf_threshold ObjectFactory( object[] aValues )
		{
			perf_threshold entity = new perf_threshold();
			entity.threshold_id = (int)aValues[ 0 ];
			entity.algorithm = (string)aValues[ 1 ];
			entity.amber = (int)aValues[ 2 ];
			entity.red = (int)aValues[ 3 ];
			// Position 4 must hold a bool and positions 2 and 3 must hold ints; a DBNull in any of
			// them makes the cast throw.
			entity.peak = (bool)aValues[ 4 ];
			return entity;
		}
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@threshold_id", DbType.Int32, 0 );
			// The one string parameter gets size 50; the Int32 and Boolean parameters pass 0.
			BindParam( aTran, "@algorithm", DbType.String, 50 );
			BindParam( aTran, "@amber", DbType.Int32, 0 );
			BindParam( aTran, "@red", DbType.Int32, 0 );
			BindParam( aTran, "@peak", DbType.Boolean, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
			// Index order matches BindParams, so reordering here alone would send values to the
			// wrong parameters.
			base.Marshal( aTran, 0, m_threshold_id );
			base.Marshal( aTran, 1, m_algorithm );
			base.Marshal( aTran, 2, m_amber );
			base.Marshal( aTran, 3, m_red );
			base.Marshal( aTran, 4, m_peak );
		}
		protected override void Unmarshal( Transaction aTran ) 
		{
			base.Unmarshal( aTran, ref m_threshold_id, 0 );
			base.Unmarshal( aTran, ref m_algorithm, 1 );
			base.Unmarshal( aTran, ref m_amber, 2 );
			base.Unmarshal( aTran, ref m_red, 3 );
			base.Unmarshal( aTran, ref m_peak, 4 );
		}
		public static perf_threshold[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( perf_threshold.Namespace, perf_threshold.RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
	}
}
