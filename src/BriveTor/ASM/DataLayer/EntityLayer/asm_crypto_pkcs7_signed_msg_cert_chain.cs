/*
 * Maps rows of the asm_crypto_pkcs7_signed_msg_cert_chain table to objects and back: a long key, a
 * long pkcs7_signed_message_id, an int cert_index and an optional long cert_id. The last two id
 * names match the keys of the signed-message and certificate entities. ObjectFactory and
 * long_key_id set values through the properties, which call SetProp, while Unmarshal writes fields
 * directly. Column positions 0 to 3 have to agree across BindParams, Marshal, Unmarshal and
 * ObjectFactory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer {
    [Serializable()]
    public class asm_crypto_pkcs7_signed_msg_cert_chain : Entity<asm_crypto_pkcs7_signed_msg_cert_chain> {
        private long m_pkcs7_signed_msg_cert_chain_id;
        /// <summary>
        /// Not nullable: ObjectFactory unboxes it directly, so a DBNull in position 1 throws.
        /// </summary>
        private long m_pkcs7_signed_message_id;
        /// <summary>
        /// Bound as Int32 and unboxed as int, unlike the long ids around it.
        /// </summary>
        private int m_cert_index;
        /// <summary>
        /// The only optional column; it stays null until assigned, and ObjectFactory turns DBNull
        /// into null here.
        /// </summary>
        private long? m_cert_id = null;

        /// <summary>
        /// Fills in the namespace and script ids before the class is first used, so RetrieveAll can
        /// rely on them.
        /// </summary>
        static asm_crypto_pkcs7_signed_msg_cert_chain() {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 23593217;
            RetrieveSQL = 23593473;
            RetrieveAllSQL = 23593729;
            RetrieveByValAndSQL = 23593730;
            RetrieveByValOrSQL = 23593731;
            UpdateSQL = 23593985;
            DeleteSQL = 23594241;
        }

        /// <summary>
        /// The key is a long, so both accessors throw and callers must use long_key_id.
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
        /// Routed through the property so that SetProp("pkcs7_signed_msg_cert_chain_id") fires when
        /// the key is set.
        /// </summary>
        public override long long_key_id {
            get {
                return pkcs7_signed_msg_cert_chain_id;
            }
            set {
                pkcs7_signed_msg_cert_chain_id = value;
            }
        }

        [SqlField]
        public long pkcs7_signed_msg_cert_chain_id {
            get {
                return m_pkcs7_signed_msg_cert_chain_id;
            }
            set {
                m_pkcs7_signed_msg_cert_chain_id = value;
                SetProp( "pkcs7_signed_msg_cert_chain_id" );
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
        public int cert_index {
            get {
                return m_cert_index;
            }
            set {
                m_cert_index = value;
                SetProp( "cert_index" );
            }
        }

        [SqlField]
        public long? cert_id {
            get {
                return m_cert_id;
            }
            set {
                m_cert_id = value;
                SetProp( "cert_id" );
            }
        }

        // Constructor
        public asm_crypto_pkcs7_signed_msg_cert_chain() {
        }

        // Hash Code
        public static string Hash( Transaction aTran ) {
            // Averages each row's checksum times 65536 as a bigint, so the integer AVG keeps some
            // of the fraction; checksums 1 and 2 give 98304. With nolock, uncommitted rows count
            // too.
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_crypto_pkcs7_signed_msg_cert_chain] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object aResult = aTran.Cmd.ExecuteScalar();
            // No rows means AVG yields NULL, returned as "null".
            if( DBNull.Value == aResult ) {
                return "null";
            } else {
                return (string)( aResult );
            }
        }

        protected static asm_crypto_pkcs7_signed_msg_cert_chain ObjectFactory(object[] aValues ) {
            asm_crypto_pkcs7_signed_msg_cert_chain aRet = new asm_crypto_pkcs7_signed_msg_cert_chain();
            aRet.pkcs7_signed_msg_cert_chain_id = (long)aValues[0];
            aRet.pkcs7_signed_message_id = (long)aValues[1];
            aRet.cert_index = (int)aValues[2];
            aRet.cert_id = aValues[3] == DBNull.Value ? null : (long?)aValues[3];
            return aRet;
        }


        // Bind Params
        protected static void BindParams( Transaction aTran ) {
            // The parameter order here matches the Marshal indices 0 to 3.
            BindParam( aTran, "@pkcs7_signed_msg_cert_chain_id", DbType.Int64, 0 );
            BindParam( aTran, "@pkcs7_signed_message_id", DbType.Int64, 0 );
            BindParam( aTran, "@cert_index", DbType.Int32, 0 );
            BindParam( aTran, "@cert_id", DbType.Int64, 0 );
        }

        // Marshaling
        protected override void Marshal( Transaction aTran ) {
            Marshal( aTran, 0, pkcs7_signed_msg_cert_chain_id );
            Marshal( aTran, 1, pkcs7_signed_message_id );
            Marshal( aTran, 2, cert_index );
            Marshal( aTran, 3, cert_id );
        }

        // Unmarshal
        protected override void Unmarshal( Transaction aTran ) {
            // The out arguments fill the fields without SetProp, unlike ObjectFactory.
            Unmarshal( aTran, out m_pkcs7_signed_msg_cert_chain_id, 0 );
            Unmarshal( aTran, out m_pkcs7_signed_message_id, 1 );
            Unmarshal( aTran, out m_cert_index, 2 );
            Unmarshal( aTran, out m_cert_id, 3 );
        }

        public static asm_crypto_pkcs7_signed_msg_cert_chain[] RetrieveAll( Transaction aTran ) {
            // Swaps in a fresh command on the transaction, then loads the RetrieveAllSQL script
            // for this namespace.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
    }

}
