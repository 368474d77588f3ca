/*
 * Stores int, long, string and DateTime values as byte blobs in the rep_datum table, and reuses
 * rows that hold equal values. SerialiseObject turns a value into big-endian or UTF-16 bytes, can
 * base64-encode them, and sets a code: its low nibble names the type and its high nibble 0xf0
 * marks the encoded form. An int hash taken from the MD5 of the stored bytes is kept with them.
 * AddDatum looks up rows by that hash and compares code and bytes before it creates a new row.
 * Persistence goes through the Entity base, and ObjectFactory, BindParams, Marshal and Unmarshal
 * all use the same column order 0 to 3.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using System.Net;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;



namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class rep_datum : Entity<rep_datum>
    {
        /// <summary>
        /// Sets the shared MD5 instance used by Hash(byte[]), and the script ids that GetSqlScript
        /// resolves within Namespace, as RetrieveAll does with RetrieveAllSQL.
        /// </summary>
        static rep_datum()
        {
            hasher = MD5.Create();
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 21233921;
            RetrieveSQL = 21234177;
            RetrieveAllSQL = 21234433;
            RetrieveByValAndSQL = 21234434;
            RetrieveByValOrSQL = 21234435;
            UpdateSQL = 21234689;
            DeleteSQL = 21234945;
        }

        /// <summary>
        /// Rows are keyed by a 64-bit id, so any access to the int key throws, and long_key_id
        /// forwards to datum_id.
        /// </summary>
        public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long long_key_id { get { return datum_id; } set { datum_id = value; } }

        private long m_datum_id;
        private int m_hash;
        private byte[] m_datum;
        private byte m_code;

        /// <summary>
        /// Each setter stores the value and then records the column name through SetProp; Unmarshal
        /// writes the m_ fields directly and so skips SetProp.
        /// </summary>
        [SqlField]
        public long datum_id { get { return m_datum_id; } set { m_datum_id = value; SetProp( "datum_id" ); } }
        [SqlField]
        public int hash  { get { return m_hash; } set { m_hash = value; SetProp( "hash" ); } }
        [SqlField]
        public byte[] datum  { get { return m_datum; } set { m_datum = value; SetProp( "datum" ); } }
        [SqlField]
        public byte code  { get { return m_code; } set { m_code = value; SetProp( "code" ); } }


        public rep_datum()
        {
        }

        /// <summary>
        /// Returns a fingerprint of the whole table as text: the average of each row's
        /// BINARY_CHECKSUM, widened to BIGINT and multiplied by 0x10000. With no rows AVG yields
        /// NULL, which arrives as DBNull and is returned as the string "null". NOLOCK reads without
        /// shared locks, so uncommitted rows can count.
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_datum] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;

            object val = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == val)
                return "null";
            return (string)val;
        }

        /// <summary>
        /// Builds the entity by position: 0 datum_id, 1 hash, 2 datum, 3 code; each cast throws if
        /// a column comes back as DBNull or as another type.
        /// </summary>
        protected static rep_datum ObjectFactory( object[] aValues ) 
        {
            return new rep_datum() {
                datum_id = (System.Int64)aValues[ 0 ],
                hash = (System.Int32)aValues[ 1 ],
                datum = (System.Byte[])aValues[ 2 ],
                code = (System.Byte)aValues[ 3 ],
            };
        }

        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@datum_id", DbType.Int64, 0 );
            BindParam( aTran, "@hash", DbType.Int32, 0 );
            BindParam( aTran, "@datum", DbType.Binary, 8000 );
            BindParam( aTran, "@code", DbType.Byte, 0 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, datum_id );
            Marshal( aTran, 1, hash );
            Marshal( aTran, 2, datum );
            Marshal( aTran, 3, code );
        }

        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_datum_id, 0 );
            Unmarshal( aTran, ref m_hash, 1 );
            Unmarshal( aTran, ref m_datum, 2 );
            Unmarshal( aTran, ref m_code, 3 );
        }

        public static rep_datum[] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray( aTran );
        }

        #region Value serialisation constructors
        /// <summary>
        /// Serialises at once, so code, datum and hash are set while datum_id keeps its default
        /// until a row supplies one.
        /// </summary>
        public rep_datum( bool encrypt, object datum )
        {
            SerialiseObject( encrypt, datum );
        }

        /// <summary>
        /// The type code comes from the exact runtime type. A boxed short or uint matches no
        /// branch, and neither does null, so both throw InvalidCastException.
        /// </summary>
        void SerialiseObject( bool encrypt, object data )
        {
            code = (byte)datum_codes.unassigned;
            byte[] newdata = null;
            if (data is int)
            {
                newdata = new byte[4];
                int value32 = (int)data;
                // Big-endian: 0x01020304 gives the bytes 01 02 03 04, which ToInt32 reads back
                // through NetworkToHostOrder.
                newdata[0] = (byte) ((value32>>24) & 0xff);
                newdata[1] = (byte) ((value32>>16) & 0xff);
                newdata[2] = (byte) ((value32>>8) & 0xff);
                newdata[3] = (byte) (value32 & 0xff);
                code = (byte)datum_codes.decrypted_int_mark;
            }
            else if (data is long)
            {
                newdata = LongToBytes((long)data);
                code = (byte)datum_codes.decrypted_long_mark;
            }
            else if (data is string)
            {
                // UTF-16LE uses two bytes per char, so the buffer is exactly the encoded length;
                // "ab" becomes 61 00 62 00.
                newdata = new byte[((string)data).Length * 2];
                byte[] temp = Encoding.Unicode.GetBytes((string)data);
                Array.Copy( temp, 0, newdata, 0, temp.Length );
                code = (byte)datum_codes.decrypted_string_mark;
            }
            else if (data is DateTime)
            {
                // Only Ticks is stored, so the Kind is lost and the value comes back as
                // Unspecified.
                newdata = LongToBytes( ((DateTime)data).Ticks );
                code = (byte)datum_codes.decrypted_datetime_mark;
            }
            else
                throw new InvalidCastException();

            datum = newdata;

            // Encoding sets the high nibble, so an int code becomes 0xf1 and a string code 0xf3.
            if (encrypt) {
                datum = EncryptData( datum );
                code = (byte)((byte)datum_codes.encrypted_flags | code);
            }

            // The hash covers the final stored bytes, so the encoded and plain forms of one value
            // get different hashes and separate rows.
            hash = rep_datum.Hash( datum );
        }

        private byte[] LongToBytes( long value )
        {
            return new byte[8] { 
                                (byte)((value>>56) & 0xff),
                                (byte)((value>>48) & 0xff),
                                (byte)((value>>40) & 0xff),
                                (byte)((value>>32) & 0xff),
                                (byte)((value>>24) & 0xff),
                                (byte)((value>>16) & 0xff),
                                (byte)((value>>8) & 0xff),
                                (byte)(value & 0xff)
                                };
        }

        /// <summary>
        /// Reverses LongToBytes; it needs at least 8 bytes and ignores any past index 7.
        /// </summary>
        private long BytesToLong( byte[] bytes )
        {
            long value = 0;
            value =   ((long)bytes[ 0 ] << 56);
            value |=  ((long)bytes[ 1 ] << 48);
            value |=  ((long)bytes[ 2 ] << 40);
            value |=  ((long)bytes[ 3 ] << 32);
            value |=  ((long)bytes[ 4 ] << 24);
            value |=  ((long)bytes[ 5 ] << 16);
            value |=  ((long)bytes[ 6 ] << 8);
            value |= bytes[ 7 ];
            return value;
        }

        /// <summary>
        /// Base64-encodes the bytes and returns the ASCII bytes of that text, so 4 input bytes
        /// become 8. Null stays null and empty stays empty.
        /// </summary>
        public static byte[] EncryptData( byte[] raw )
        {
            if (raw == null)
                return null;
            if (raw.Length == 0)
                return new byte[0];
            string base64 = Convert.ToBase64String( raw );
            byte[] result = Encoding.ASCII.GetBytes( base64 );
            return result;
        }

        /// <summary>
        /// Acts only when all four high bits are set. It clears them, decodes datum and recomputes
        /// hash so the hash matches the new bytes.
        /// </summary>
        public void Decrypt()
        {
            if ((code & (byte)datum_codes.encrypted_flags) == (byte)datum_codes.encrypted_flags)
            {
                code = (byte)(code & (byte)datum_codes.decrypted_flags);
                datum = DecryptData( datum );
                hash = rep_datum.Hash( datum );
            }
        }

        /// <summary>
        /// A code with some but not all of the high bits set is changed by neither Encrypt nor
        /// Decrypt.
        /// </summary>
        public void Encrypt()
        {
            if ((code & ~((byte)datum_codes.encrypted_flags)) == code)  // not already encrypted (no flags set)
            {
                code = (byte)(code | (byte)datum_codes.encrypted_flags);  // set encrypted flags
                datum = EncryptData( datum );
                hash = rep_datum.Hash( datum );
            }
        }

        /// <summary>
        /// Picks the branch from the low nibble alone and reads datum as it stands; unassigned or
        /// unknown codes throw InvalidCastException.
        /// </summary>
        object DeserialiseObject()
        {
            if ((code & (byte)datum_codes.decrypted_flags) == (byte)datum_codes.decrypted_int_mark)
            {
                int value32 = 0;
                // A byte shifted by 24 can set the sign bit, so ff ff ff fe reads back as -2.
                value32 =  datum[ 0 ] << 24;
                value32 |=  datum[ 1 ] << 16;
                value32 |=  datum[ 2 ] << 8;
                value32 |= datum[ 3 ];
                return value32;
            }
            else if ((code & (byte)datum_codes.decrypted_flags) == (byte)datum_codes.decrypted_long_mark)
            {
                long value64 = BytesToLong( datum );
                return value64;
            }
            else if ((code & (byte)datum_codes.decrypted_flags) == (byte)datum_codes.decrypted_string_mark)
            {
                string sValue = Encoding.Unicode.GetString( datum );
                return sValue;
            }
            else if ((code & (byte)datum_codes.decrypted_flags) == (byte)datum_codes.decrypted_datetime_mark)
            {
                long value64 = BytesToLong( datum );
                return new DateTime( value64 );
            }
            else
                throw new InvalidCastException();
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException on bytes that are not valid base64 text.
        /// </summary>
        static byte[] DecryptData( byte[] cooked )
        {
            if (cooked == null)
                return null;
            if (cooked.Length == 0)
                return new byte[0];
            string base64 = Encoding.ASCII.GetString( cooked );
            byte[] result = Convert.FromBase64String( base64 );
            return result;
        }

        /// <summary>
        /// Folds the 16-byte MD5 digest into an int, using bytes 0, 4, 8 and 12 as its big-endian
        /// bytes. The lock serialises use of the one shared MD5 instance, which holds state while
        /// ComputeHash runs.
        /// </summary>
        public static int Hash( byte[] bytes )
        {
            byte[] hashbytes;
            lock (hasher)
                hashbytes = hasher.ComputeHash( bytes );

            return (hashbytes[0] << 24) |
                    (hashbytes[4] << 16) |
                    (hashbytes[8] << 8) |
                    hashbytes[12];
        }

        /// <summary>
        /// Reads the first four bytes as the big-endian int SerialiseObject wrote, so datum must be
        /// in decoded form.
        /// </summary>
        public int ToInt32()
        {
            Int32 value = BitConverter.ToInt32( datum, 0 );
            return IPAddress.NetworkToHostOrder( value );
        }

        public Int64 ToInt64()
        {
            Int64 value = BitConverter.ToInt64( datum, 0 );
            return IPAddress.NetworkToHostOrder( value );
        }

        public DateTime ToDateTime()
        {
            Int64 value = BitConverter.ToInt64( datum, 0 );
            return new DateTime( IPAddress.NetworkToHostOrder( value ) );
        }

        public override string ToString()
        {
            return Encoding.Unicode.GetString( datum );
        }

        /// <summary>
        /// The encrypted_* members are the type marks with 0xf0 ORed in.
        /// </summary>
        private enum datum_codes : int
        {
            unassigned = 0,
            decrypted_int_mark = 1,
            decrypted_long_mark = 2,
            decrypted_string_mark = 3,
            decrypted_datetime_mark = 4,
            encrypted_flags = 0xf0, // encrypted
            decrypted_flags = 0x0f, // decrypted
            encrypted_int_mark = 0xf1,
            encrypted_long_mark = 0xf2,
            encrypted_string_mark = 0xf3,
            encrypted_datetime_mark = 0xf4,
        }
        
        static MD5 hasher;

        #endregion

        #region Support

        /// <summary>
        /// Returns the row for an equal value and creates one only when none exists. A probe with
        /// only hash assigned goes to Lookup. Each candidate is then checked on code, length and
        /// every byte, because unequal data can share the 32-bit hash. The type lock covers only
        /// callers within this process.
        /// </summary>
        public static rep_datum AddDatum( Transaction tran, bool encrypt, object datum )
        {
            lock (typeof(rep_datum))
            {
                rep_datum rd = new rep_datum( encrypt, datum );
                rep_datum rdlook = new rep_datum();
                rdlook.hash = rd.hash;
                rep_datum[] rdlooks = rdlook.Lookup( tran );
                rep_datum rd1 = null;
                foreach (rep_datum rd2 in rdlooks)
                {
                    // Length is compared first so the byte loop never reads past either array.
                    bool match = (rd.code == rd2.code) && (rd.datum.Length == rd2.datum.Length);
                    for (int i = 0; match && (i < rd.datum.Length); i++)
                        match = rd.datum[i] == rd2.datum[i];
                    if (match)
                    {
                        rd1 = rd2;
                        break;
                    }
                }
                // On a match the caller gets the stored row and its existing datum_id, not the
                // newly built entity.
                if (rd1 != null)
                    rd = rd1;
                else 
                    rd.Create( tran );
                return rd;
            }
        }
        #endregion

#pragma warning disable 0809

        public static void PurgeCache()
        {
        }
#pragma warning restore 0809

    }
}
