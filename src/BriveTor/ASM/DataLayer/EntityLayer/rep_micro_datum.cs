/*
 * Maps the rep_micro_datum table, a link row that ties a micro cell to a value and a stored datum
 * at a given place. It uses the Entity pattern shared with rep_datum and rep_micro_cell. Columns 0
 * to 4 are micro_datum_id, micro_cell_id, value_id, datum_id and place, and ObjectFactory,
 * BindParams, Marshal and Unmarshal must keep that order. AddMicroCellDatum serves callers that
 * already hold a value_id: it stores the datum through rep_datum.AddDatum and then inserts the
 * link.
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
    public class rep_micro_datum : Entity<rep_micro_datum>
    {
        static rep_micro_datum()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 21364993;
            RetrieveSQL = 21365249;
            RetrieveAllSQL = 21365505;
            RetrieveByValAndSQL = 21365506;
            RetrieveByValOrSQL = 21365507;
            UpdateSQL = 21365761;
            DeleteSQL = 21366017;
        }

        /// <summary>
        /// Keyed by the 64-bit micro_datum_id; the int key throws NotSupportedException.
        /// </summary>
        public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long long_key_id { get { return micro_datum_id; } set { micro_datum_id = value; } }

        private long m_micro_datum_id;
        private long m_micro_cell_id;
        private int m_value_id;
        private long m_datum_id;
        private byte m_place;

        /// <summary>
        /// Setters record the column name through SetProp, while Unmarshal writes the m_ fields
        /// directly.
        /// </summary>
        [SqlField]
        public long micro_datum_id { get { return m_micro_datum_id; } set { m_micro_datum_id = value; SetProp( "micro_datum_id" ); } }
        [SqlField]
        public long micro_cell_id  { get { return m_micro_cell_id; } set { m_micro_cell_id = value; SetProp( "micro_cell_id" ); } }
        [SqlField]
        public int value_id  { get { return m_value_id; } set { m_value_id = value; SetProp( "value_id" ); } }
        [SqlField]
        public long datum_id  { get { return m_datum_id; } set { m_datum_id = value; SetProp( "datum_id" ); } }
        [SqlField]
        public byte place  { get { return m_place; } set { m_place = value; SetProp( "place" ); } }


        public rep_micro_datum()
        {
        }

        /// <summary>
        /// Returns the table fingerprint the same way as rep_datum.Hash, or "null" when there are
        /// no rows.
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_micro_datum] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;

            object val = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == val)
                return "null";
            return (string)val;
        }

        /// <summary>
        /// Casts go by position and exact type: value_id must arrive as Int32 and place as Byte,
        /// not Int64 like the ids.
        /// </summary>
        protected static rep_micro_datum ObjectFactory( object[] aValues ) 
        {
            return new rep_micro_datum() {
                micro_datum_id = (System.Int64)aValues[ 0 ],
                micro_cell_id = (System.Int64)aValues[ 1 ],
                value_id = (System.Int32)aValues[ 2 ],
                datum_id = (System.Int64)aValues[ 3 ],
                place = (System.Byte)aValues[ 4 ],
            };
        }

        /// <summary>
        /// Parameter order and types match the columns that ObjectFactory reads.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@micro_datum_id", DbType.Int64, 0 );
            BindParam( aTran, "@micro_cell_id", DbType.Int64, 0 );
            BindParam( aTran, "@value_id", DbType.Int32, 0 );
            BindParam( aTran, "@datum_id", DbType.Int64, 0 );
            BindParam( aTran, "@place", DbType.Byte, 0 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, micro_datum_id );
            Marshal( aTran, 1, micro_cell_id );
            Marshal( aTran, 2, value_id );
            Marshal( aTran, 3, datum_id );
            Marshal( aTran, 4, place );
        }

        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_micro_datum_id, 0 );
            Unmarshal( aTran, ref m_micro_cell_id, 1 );
            Unmarshal( aTran, ref m_value_id, 2 );
            Unmarshal( aTran, ref m_datum_id, 3 );
            Unmarshal( aTran, ref m_place, 4 );
        }

        /// <summary>
        /// Loads every row with the RetrieveAllSQL script, using a new command from the provider
        /// factory.
        /// </summary>
        public static rep_micro_datum[] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray( aTran );
        }

        #region Micro obj datum support
        /// <summary>
        /// Builds the link from the given ids and the datum_id that AddDatum returns, which can
        /// belong to an existing row with an equal value. It reads no state from the instance it is
        /// called on. micro_cell_id arrives as an int and is widened to the long column.
        /// </summary>
        public rep_micro_datum AddMicroCellDatum( Transaction tran, bool encrypt, int micro_cell_id, int value_id, object datum, byte place )
        {
            rep_datum describedDatum = rep_datum.AddDatum( tran, encrypt, datum );
            rep_micro_datum microCellDatum = new rep_micro_datum();
            microCellDatum.micro_cell_id = micro_cell_id;
            microCellDatum.value_id = value_id;
            microCellDatum.datum_id = describedDatum.datum_id;
            microCellDatum.place = place;
            microCellDatum.Create( tran );
            return microCellDatum;
        }


        #endregion
    }
}
