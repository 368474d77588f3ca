/*
 * Maps the rep_micro_cell table, whose rows pair a micro_cell_id key with a cell_id, and uses the
 * same Entity pattern as rep_datum: script ids are set in the static constructor and columns are
 * read by position. AddMicroDatum attaches a named value to a micro cell. It first makes sure the
 * value row and the datum row exist, then inserts a rep_micro_datum row that points at all three.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class rep_micro_cell : Entity<rep_micro_cell>
    {
        static rep_micro_cell()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 21299457;
            RetrieveSQL = 21299713;
            RetrieveAllSQL = 21299969;
            RetrieveByValAndSQL = 21299970;
            RetrieveByValOrSQL = 21299971;
            UpdateSQL = 21300225;
            DeleteSQL = 21300481;
        }

        /// <summary>
        /// The 64-bit micro_cell_id is the key; the int key throws.
        /// </summary>
        public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long long_key_id { get { return micro_cell_id; } set { micro_cell_id = value; } }

        private long m_micro_cell_id;
        private long m_cell_id;

        [SqlField]
        public long micro_cell_id { get { return m_micro_cell_id; } set { m_micro_cell_id = value; SetProp( "micro_cell_id" ); } }
        [SqlField]
        public long cell_id  { get { return m_cell_id; } set { m_cell_id = value; SetProp( "cell_id" ); } }


        public rep_micro_cell()
        {
        }

        /// <summary>
        /// Table fingerprint as in rep_datum: the averaged row BINARY_CHECKSUM as text, or "null"
        /// when the table is empty.
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_micro_cell] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;

            object val = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == val)
                return "null";
            return (string)val;
        }

        /// <summary>
        /// Column 0 is micro_cell_id and column 1 is cell_id, the order that BindParams, Marshal
        /// and Unmarshal also use.
        /// </summary>
        protected static rep_micro_cell ObjectFactory( object[] aValues ) 
        {
            return new rep_micro_cell() {
                micro_cell_id = (System.Int64)aValues[ 0 ],
                cell_id = (System.Int64)aValues[ 1 ],
            };
        }

        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@micro_cell_id", DbType.Int64, 0 );
            BindParam( aTran, "@cell_id", DbType.Int64, 0 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, micro_cell_id );
            Marshal( aTran, 1, cell_id );
        }

        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_micro_cell_id, 0 );
            Unmarshal( aTran, ref m_cell_id, 1 );
        }

        public static rep_micro_cell[] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray( aTran );
        }

        #region Micro datum support

        /// <summary>
        /// Runs three steps on one transaction. rep_value.AddValue supplies value_id for value_name
        /// and type_id, rep_datum.AddDatum returns a stored or new datum row, and a new link row is
        /// created. Because AddDatum reuses equal values, several links can share one datum_id.
        /// Every call inserts a new link, even for a repeated cell, value and place.
        /// </summary>
        public static rep_micro_datum AddMicroDatum( Transaction tran, bool encrypt, long micro_cell_id, string value_name, int type_id, object datum, byte place)
        {
            rep_value rs = rep_value.AddValue( tran, value_name, type_id );
            rep_datum sd = rep_datum.AddDatum( tran, encrypt, datum );
            rep_micro_datum ccd = new rep_micro_datum();
            ccd.micro_cell_id = micro_cell_id;
            ccd.value_id = rs.value_id;
            ccd.datum_id = sd.datum_id;
            ccd.place = place;
            ccd.Create( tran );
            return ccd;
        }
        #endregion

    }
}
