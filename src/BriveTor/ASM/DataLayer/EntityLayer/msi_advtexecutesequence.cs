/*
 * Maps rows of the msi_advtexecutesequence table to objects and back. ObjectFactory builds an
 * object from a positional value array, BindParams declares the five command parameters, and
 * Marshal and Unmarshal copy fields to and from them by the same positions 0 to 4. RetrieveAll
 * runs the script selected by keys the static constructor sets, and Hash reduces the whole table
 * to one string.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [System.Serializable()]
	public class msi_advtexecutesequence : Entity< msi_advtexecutesequence >
	{
		#region Private Data
		private int     m_advtexecutesequence_id;
        private int     m_application_id;
        private string  m_action;
        private string  m_condition;
        /// <summary>
        /// Starts as null, meaning no sequence; ObjectFactory keeps it null when the column holds
        /// DBNull.
        /// </summary>
        private int?    m_sequence   = null;
		
		#endregion

		#region Public Properties
		/// <summary>
		/// Key used by the base class. Reads and writes go through advtexecutesequence_id, so a
		/// write also calls SetProp with that property's name.
		/// </summary>
		public override int key_id { get { return this.advtexecutesequence_id ; } set { this.advtexecutesequence_id = value ; } }
	    [SqlField()]
		public int    advtexecutesequence_id { get { return this.m_advtexecutesequence_id ; } set { this.m_advtexecutesequence_id = value; SetProp( "advtexecutesequence_id" ); } }
	    [SqlField()]
        public int    application_id { get { return this.m_application_id ; } set { this.m_application_id = value; SetProp( "application_id" ); } }
	    [SqlField()]
        public string action { get { return this.m_action ; } set { this.m_action = value; SetProp( "action" ); } }
	    [SqlField()]
        public string condition { get { return this.m_condition ; } set { this.m_condition = value; SetProp( "condition" ); } }
		[SqlField()]
		public int? sequence { get { return this.m_sequence ; } set { this.m_sequence = value; SetProp( "sequence" ); } }
		#endregion

		#region CTOR
		public msi_advtexecutesequence()
		{
		}
		#endregion

		 
		#region Hash
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
			// The checksum is cast to BIGINT and scaled by 0x10000 before AVG, because AVG of
			// integers truncates. Checksums 1 and 2 average to 1 unscaled but to 98304 (1.5 ×
			// 65536) scaled. NOLOCK lets the read include uncommitted rows from other
			// transactions.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_advtexecutesequence] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object checksum = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which is returned as the literal string "null".
            if( (checksum == System.DBNull.Value) ) return "null";
            return (string)checksum;
        }
        #endregion

		#region DB interface
		protected static msi_advtexecutesequence ObjectFactory( object[] aValues )
		{
			msi_advtexecutesequence newObj     = new msi_advtexecutesequence();
            newObj.advtexecutesequence_id      = (int)aValues[ 0 ];
            newObj.application_id              = (int)aValues[ 1 ];
            // Only indices 2 to 4 are checked for DBNull; a DBNull at index 0 or 1 makes the int
            // cast throw InvalidCastException.
            newObj.action                      = ( aValues[ 2 ] == System.DBNull.Value ) ? null : (string)aValues[ 2 ];
            newObj.condition                   = ( aValues[ 3 ] == System.DBNull.Value ) ? null : (string)aValues[ 3 ];
            newObj.sequence                    = ( aValues[ 4 ] != System.DBNull.Value ) ? (int?)aValues[ 4 ] : null;
            return newObj;
		}
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@advtexecutesequence_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@action", System.Data.DbType.String, 512 );
			// Size 0 is passed for the fixed-width Int32 parameters; the string parameters carry
			// their lengths, here 4000 for condition.
			EntityBase.BindParam( aTran, "@condition", System.Data.DbType.String, 4000 );
			EntityBase.BindParam( aTran, "@sequence", System.Data.DbType.Int32, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
            Marshal( aTran, 0, advtexecutesequence_id );
			Marshal( aTran, 1, application_id );
			Marshal( aTran, 2, action );
			Marshal( aTran, 3, condition );
			Marshal( aTran, 4, sequence );
		}
		protected override void Unmarshal( Transaction aTran )
		{
            // Writing through ref bypasses the property setters, so values read back from the
            // command cause no SetProp calls.
            Unmarshal( aTran, ref m_advtexecutesequence_id, 0 );
			Unmarshal( aTran, ref m_application_id, 1 );
			Unmarshal( aTran, ref m_action, 2 );
			Unmarshal( aTran, ref m_condition, 3 );
			Unmarshal( aTran, ref m_sequence, 4 );
		}
		public static msi_advtexecutesequence[] RetrieveAll( Transaction aTran )
		{
			// A new command from the provider factory replaces whatever aTran.Cmd held before.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		
		static msi_advtexecutesequence()
		{
             // Runs before the first instance is made or RetrieveAll or Hash is first called, so
             // the script lookup in RetrieveAll always finds Namespace and RetrieveAllSQL set.
             Namespace = SqlScripts.BriveTorNamespace;
             CreateSQL = 10617089;
             RetrieveSQL = 10617345;
             RetrieveAllSQL = 10617601;
             RetrieveByValAndSQL = 10617602;
             RetrieveByValOrSQL = 10617603;
             UpdateSQL = 10617857;
             DeleteSQL = 10618113;
		}
        #endregion
	}
}
