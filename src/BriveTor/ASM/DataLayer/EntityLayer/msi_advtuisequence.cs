/*
 * Maps rows of the msi_advtuisequence table to objects. It has the same five-column shape as
 * msi_advtexecutesequence: ObjectFactory reads a positional array, BindParams declares the
 * parameters, and Marshal and Unmarshal move values by indices 0 to 4 in that order. RetrieveAll
 * and Hash work on the whole table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [System.Serializable()]
	public class msi_advtuisequence : Entity< msi_advtuisequence >
	{
		#region Private Data
		private int     m_advtuisequence_id;
        private int     m_application_id;
        private string  m_action;
        private string  m_condition;
        /// <summary>
        /// Null until a sequence value is set or read; a DBNull column leaves it null.
        /// </summary>
        private int?    m_sequence   = null;
		
		#endregion

		#region Public Properties
		/// <summary>
		/// Forwarding to advtuisequence_id means assigning key_id still records the change through
		/// SetProp.
		/// </summary>
		public override int key_id { get { return this.advtuisequence_id ; } set { this.advtuisequence_id = value ; } }
	    [SqlField()]
		public int    advtuisequence_id { get { return this.m_advtuisequence_id ; } set { this.m_advtuisequence_id = value; SetProp( "advtuisequence_id" ); } }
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
		public msi_advtuisequence()
		{
		}
		#endregion

		 
		#region Hash
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
			// Each row's checksum is multiplied by 65536 so that AVG, which truncates on BIGINT,
			// keeps part of the fraction. For example, the checksums 4 and 7 give 360448, which is
			// 5.5 × 65536, instead of 5. The result is returned as text, up to 32 characters.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_advtuisequence] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object checksum = aTran.Cmd.ExecuteScalar();
            // An empty table gives NULL from AVG and becomes the string "null" rather than a null
            // reference.
            if( (checksum == System.DBNull.Value) ) return "null";
            return (string)checksum;
        }
        #endregion

		#region DB interface
		protected static msi_advtuisequence ObjectFactory( object[] aValues )
		{
			msi_advtuisequence newObj     = new msi_advtuisequence();
            newObj.advtuisequence_id      = (int)aValues[ 0 ];
            newObj.application_id         = (int)aValues[ 1 ];
            // action and condition map DBNull to null, but the id columns are cast directly and
            // throw if the database returns DBNull there.
            newObj.action                 = ( aValues[ 2 ] == System.DBNull.Value ) ? null : (string)aValues[ 2 ];
            newObj.condition              = ( aValues[ 3 ] == System.DBNull.Value ) ? null : (string)aValues[ 3 ];
            newObj.sequence               = ( aValues[ 4 ] != System.DBNull.Value ) ? (int?)aValues[ 4 ] : null;
            return newObj;
		}
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@advtuisequence_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@action", System.Data.DbType.String, 512 );
			// condition is bound with size 1024, shorter than the 4000 used for the same column of
			// msi_advtexecutesequence.
			EntityBase.BindParam( aTran, "@condition", System.Data.DbType.String, 1024 );
			EntityBase.BindParam( aTran, "@sequence", System.Data.DbType.Int32, 0 );
		}
		protected override void Marshal( Transaction aTran )
		{
            Marshal( aTran, 0, advtuisequence_id );
			Marshal( aTran, 1, application_id );
			Marshal( aTran, 2, action );
			Marshal( aTran, 3, condition );
			Marshal( aTran, 4, sequence );
		}
		protected override void Unmarshal( Transaction aTran )
		{
            // The field indices must match Marshal's, because both address the same parameters by
            // position.
            Unmarshal( aTran, ref m_advtuisequence_id, 0 );
			Unmarshal( aTran, ref m_application_id, 1 );
			Unmarshal( aTran, ref m_action, 2 );
			Unmarshal( aTran, ref m_condition, 3 );
			Unmarshal( aTran, ref m_sequence, 4 );
		}
		public static msi_advtuisequence[] RetrieveAll( Transaction aTran )
		{
			// The script text is fetched fresh on each call from SqlScripts using this class's
			// Namespace and RetrieveAllSQL key.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		
		static msi_advtuisequence()
		{
             // The script keys are set once per type before first use of its static members;
             // RetrieveAll reads Namespace and RetrieveAllSQL from here.
             Namespace = SqlScripts.BriveTorNamespace;
             CreateSQL = 10682625;
             RetrieveSQL = 10682881;
             RetrieveAllSQL = 10683137;
             RetrieveByValAndSQL = 10683138;
             RetrieveByValOrSQL = 10683139;
             UpdateSQL = 10683393;
             DeleteSQL = 10683649;
		}
        #endregion
	}
}
