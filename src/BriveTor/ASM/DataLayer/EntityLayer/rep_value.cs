/*
 * Maps rep_value rows, each tying an identifier to a type_id, through the Entity base class.
 * Columns sit at positions 0 to 2 alike in ObjectFactory, BindParams, Marshal and Unmarshal. Hash
 * and RetrieveAll run their own commands on the caller's Transaction.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class rep_value : Entity<rep_value>
    {
	    #region Construction
        /// <summary>
        /// The ids are paired with Namespace to load scripts from SqlScripts for the base class
        /// operations.
        /// </summary>
        static rep_value()
        {
		    Namespace      = SqlScripts.BriveTorNamespace;
		    CreateSQL      = 21561601;
		    RetrieveSQL    = 21561857;
		    RetrieveAllSQL = 21562113;
		    RetrieveByValAndSQL = 21562114;
		    RetrieveByValOrSQL = 21562115;
		    UpdateSQL      = 21562369;
		    DeleteSQL      = 21562625;
        }
		#endregion Construction

        private int m_value_id;
        private int m_type_id;
        private string m_identifier;

        /// <summary>
        /// value_id serves as the base class key.
        /// </summary>
        public override int key_id { get { return value_id ; } set { value_id = value ; } }

        [ SqlField ]
        public int value_id { get { return m_value_id; } set { m_value_id = value; SetProp("value_id"); } }
        [ SqlField ]
        public int type_id { get { return m_type_id; } set { m_type_id = value; SetProp("type_id"); } }
        [ SqlField ]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }

        #region Hash
        /// <summary>
        /// Each row's BINARY_CHECKSUM is cast to bigint, multiplied by 0x10000 and averaged, and
        /// the average is returned as text. An empty table yields "null".
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            string hash;
                
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_value] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
            {
                hash = "null";
            }
            else
            {
                hash = (string)result;
            }

            return hash;
        }
        #endregion Hash

	    #region ObjectFactory
        /// <summary>
        /// value_id and type_id must be non-null ints and identifier a non-null string, since no
        /// DBNull case is handled here.
        /// </summary>
        protected static rep_value ObjectFactory(object[] aValues)
        {
            return new rep_value
            {
                value_id = (int)aValues[0],
                type_id = (int)aValues[1],
                identifier = (string)aValues[2]
            };
        }
        #endregion ObjectFactory

	    #region BindParams
        protected static void BindParams(Transaction aTran)
        {
            // The parameters follow the same column order that ObjectFactory reads and Marshal
            // writes.
            BindParam(aTran, "@value_id", DbType.Int32, 0);
            BindParam(aTran, "@type_id", DbType.Int32, 0);
            BindParam(aTran, "@identifier", DbType.String, 128);
        }
        #endregion BindParams

	    #region Marshalling
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, value_id );
            Marshal( aTran, 1, type_id );
            Marshal( aTran, 2, identifier );
        }
        #endregion Marshalling

	    #region Unmarshalling
        /// <summary>
        /// Fills the fields by ref, so SetProp is not called as it is in ObjectFactory.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_value_id, 0);
            Unmarshal( aTran, ref m_type_id, 1);
            Unmarshal( aTran, ref m_identifier, 2);
        }
        #endregion Unmarshalling

	    #region RetrieveAll

        public static rep_value[] RetrieveAll( Transaction aTran )
        {
            // A new command replaces whatever aTran.Cmd held.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

		    return ExecuteAndConstructArray(aTran);
        }

        #endregion RetrieveAll

   
    }
}
