/*
 * Maps rows of the asm_crypto_pkcs7_signed_message table to objects and back: a long key, an int
 * fileinfo_id and three strings that may be null. Values reach the object either through the
 * setters, which call SetProp (ObjectFactory, long_key_id), or directly through out parameters in
 * Unmarshal, which skips SetProp. Positions 0 to 4 mean the same column in BindParams, Marshal,
 * Unmarshal and ObjectFactory, and that order has to be kept in all four. The static constructor
 * sets the namespace and script ids that RetrieveAll uses to fetch its SQL, and Hash fingerprints
 * the table with inline SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer {
    [Serializable()]
    public class asm_crypto_pkcs7_signed_message : Entity<asm_crypto_pkcs7_signed_message> {
        private long m_pkcs7_signed_message_id;
        /// <summary>
        /// An int rather than a long, bound as Int32; ObjectFactory unboxes it as int, so a boxed
        /// long or a DBNull at position 1 throws.
        /// </summary>
        private int m_fileinfo_id;
        private string m_program_name;
        private string m_more_info_link;
        private string m_publisher_link;

        /// <summary>
        /// Runs before RetrieveAll or the first instance can use Namespace or the script ids, so
        /// those are always set by the time they are read.
        /// </summary>
        static asm_crypto_pkcs7_signed_message() {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 22413569;
            RetrieveSQL = 22413825;
            RetrieveAllSQL = 22414081;
            RetrieveByValAndSQL = 22414082;
            RetrieveByValOrSQL = 22414083;
            UpdateSQL = 22414337;
            DeleteSQL = 22414593;
        }

        /// <summary>
        /// The int key is refused on both get and set because the key is a long; only long_key_id
        /// reaches it.
        /// </summary>
        public override int key_id {
            get {
                throw new System.NotSupportedException();
            }
            set {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Uses the property, not the field, so assigning the key also calls
        /// SetProp("pkcs7_signed_message_id").
        /// </summary>
        public override long long_key_id {
            get {
                return pkcs7_signed_message_id;
            }
            set {
                pkcs7_signed_message_id = value;
            }
        }

        [SqlField]
        public long pkcs7_signed_message_id {
            get {
                return m_pkcs7_signed_message_id;
            }
            set {
                m_pkcs7_signed_message_id = value;
                SetProp( "pkcs7_signed_message_id" );
            }
        }

        [SqlField]
        public int fileinfo_id {
            get {
                return m_fileinfo_id;
            }
            set {
                m_fileinfo_id = value;
                SetProp( "fileinfo_id" );
            }
        }

        [SqlField]
        public string program_name {
            get {
                return m_program_name;
            }
            set {
                m_program_name = value;
                SetProp( "program_name" );
            }
        }

        [SqlField]
        public string more_info_link {
            get {
                return m_more_info_link;
            }
            set {
                m_more_info_link = value;
                SetProp( "more_info_link" );
            }
        }

        [SqlField]
        public string publisher_link {
            get {
                return m_publisher_link;
            }
            set {
                m_publisher_link = value;
                SetProp( "publisher_link" );
            }
        }

        // Constructor
        public asm_crypto_pkcs7_signed_message() {
        }

        // Hash Code
        public static string Hash( Transaction aTran ) {
            // Multiplying each row's checksum by 65536 before the integer AVG keeps part of the
            // fraction; rows with checksums 3 and 4 give 229376 instead of 3.
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_crypto_pkcs7_signed_message] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object aResult = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, reported as the string "null".
            if( DBNull.Value == aResult ) {
                return "null";
            } else {
                return (string)( aResult );
            }
        }

        protected static asm_crypto_pkcs7_signed_message ObjectFactory(object[] aValues ) {
            // The object initializer runs the setters in the listed order, so every column
            // triggers SetProp, and the three string columns turn DBNull into null.
            return new asm_crypto_pkcs7_signed_message { 
                pkcs7_signed_message_id = (long)aValues[0],
                fileinfo_id = (int)aValues[1],
                program_name = aValues[2] == DBNull.Value ? null : (string)aValues[2],
                more_info_link = aValues[3] == DBNull.Value ? null : (string)aValues[3],
                publisher_link = aValues[4] == DBNull.Value ? null : (string)aValues[4],
            };
        }


        // Bind Params
        protected static void BindParams( Transaction aTran ) {
            BindParam( aTran, "@pkcs7_signed_message_id", DbType.Int64, 0 );
            BindParam( aTran, "@fileinfo_id", DbType.Int32, 0 );
            // The string parameters pass -1 as the last argument where the integer ones pass 0.
            BindParam( aTran, "@program_name", DbType.String, -1 );
            BindParam( aTran, "@more_info_link", DbType.String, -1 );
            BindParam( aTran, "@publisher_link", DbType.String, -1 );
        }

        // Marshaling
        protected override void Marshal( Transaction aTran ) {
            Marshal( aTran, 0, pkcs7_signed_message_id );
            Marshal( aTran, 1, fileinfo_id );
            Marshal( aTran, 2, program_name );
            Marshal( aTran, 3, more_info_link );
            Marshal( aTran, 4, publisher_link );
        }

        // Unmarshal
        protected override void Unmarshal( Transaction aTran ) {
            // Loads straight into the fields, so none of these values goes through SetProp.
            Unmarshal( aTran, out m_pkcs7_signed_message_id, 0 );
            Unmarshal( aTran, out m_fileinfo_id, 1 );
            Unmarshal( aTran, out m_program_name, 2 );
            Unmarshal( aTran, out m_more_info_link, 3 );
            Unmarshal( aTran, out m_publisher_link, 4 );
        }

        public static asm_crypto_pkcs7_signed_message[] RetrieveAll( Transaction aTran ) {
            // A new command replaces any previous one on the transaction, then takes its text from
            // the script registered under RetrieveAllSQL.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
    }

}
