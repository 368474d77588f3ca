/*
 * Maps rows of the asm_crypto_cert table, made of a long key and four optional long ids, to
 * objects and back. ObjectFactory and the long_key_id setter fill values through the property
 * setters, which call SetProp. Unmarshal writes the fields directly through out parameters and
 * skips SetProp. BindParams, Marshal, Unmarshal and ObjectFactory all address the five columns at
 * positions 0 to 4, so adding or moving a column means changing all four together. RetrieveAll
 * loads its SQL from SqlScripts using the ids stored by the static constructor, while Hash runs
 * inline SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer {
    [Serializable()]
    public class asm_crypto_cert : Entity<asm_crypto_cert> {
        /// <summary>
        /// Not nullable, so ObjectFactory unboxes it directly; a DBNull at position 0 makes that
        /// cast throw InvalidCastException.
        /// </summary>
        private long m_cert_id;
        /// <summary>
        /// The optional ids start as null and stay null until a setter, ObjectFactory or Unmarshal
        /// assigns them.
        /// </summary>
        private long? m_issuer_display_string_id = null;
        private long? m_subject_display_string_id = null;
        private long? m_sha1_hash_string_id = null;
        private long? m_serial_number_string_id = null;

        /// <summary>
        /// Runs before the first instance is made or any static member such as RetrieveAll is
        /// called, so RetrieveAll always finds Namespace and RetrieveAllSQL already set.
        /// </summary>
        static asm_crypto_cert() {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 22348033;
            RetrieveSQL = 22348289;
            RetrieveAllSQL = 22348545;
            RetrieveByValAndSQL = 22348546;
            RetrieveByValOrSQL = 22348547;
            UpdateSQL = 22348801;
            DeleteSQL = 22349057;
        }

        /// <summary>
        /// The key is a long, so the int form is refused both ways; code reaching this entity
        /// through key_id throws here and has to use long_key_id.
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
        /// Goes through the cert_id property rather than the field, so setting the key also calls
        /// SetProp("cert_id").
        /// </summary>
        public override long long_key_id {
            get {
                return cert_id;
            }
            set {
                cert_id = value;
            }
        }

        [SqlField]
        public long cert_id {
            get {
                return m_cert_id;
            }
            set {
                m_cert_id = value;
                SetProp( "cert_id" );
            }
        }

        [SqlField]
        public long? issuer_display_string_id {
            get {
                return m_issuer_display_string_id;
            }
            set {
                m_issuer_display_string_id = value;
                SetProp( "issuer_display_string_id" );
            }
        }

        [SqlField]
        public long? subject_display_string_id {
            get {
                return m_subject_display_string_id;
            }
            set {
                m_subject_display_string_id = value;
                SetProp( "subject_display_string_id" );
            }
        }

        [SqlField]
        public long? sha1_hash_string_id {
            get {
                return m_sha1_hash_string_id;
            }
            set {
                m_sha1_hash_string_id = value;
                SetProp( "sha1_hash_string_id" );
            }
        }

        [SqlField]
        public long? serial_number_string_id {
            get {
                return m_serial_number_string_id;
            }
            set {
                m_serial_number_string_id = value;
                SetProp( "serial_number_string_id" );
            }
        }

        // Constructor
        public asm_crypto_cert() {
        }

        // Hash Code
        public static string Hash( Transaction aTran ) {
            // Builds one fingerprint for the whole table. Each row's BINARY_CHECKSUM is widened to
            // bigint and multiplied by 65536 before the integer AVG, so part of the fraction
            // survives: checksums 1 and 2 average to 1 unscaled but to 98304 scaled. The nolock
            // hint lets the read see uncommitted rows.
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_crypto_cert] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object aResult = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull and is returned as the
            // text "null" rather than a null reference.
            if( DBNull.Value == aResult ) {
                return "null";
            } else {
                return (string)( aResult );
            }
        }

        protected static asm_crypto_cert ObjectFactory(object[] aValues ) {
            asm_crypto_cert aRet = new asm_crypto_cert();
            aRet.cert_id = (long)aValues[0];
            // Each nullable column maps DBNull to null; any other value is unboxed as a long.
            aRet.issuer_display_string_id = aValues[1] == DBNull.Value ? null : (long?)aValues[1];
            aRet.subject_display_string_id = aValues[2] == DBNull.Value ? null : (long?)aValues[2];
            aRet.sha1_hash_string_id = aValues[3] == DBNull.Value ? null : (long?)aValues[3];
            aRet.serial_number_string_id = aValues[4] == DBNull.Value ? null : (long?)aValues[4];
            return aRet;
        }


        // Bind Params
        protected static void BindParams( Transaction aTran ) {
            // Declares all five parameters as 64-bit integers, in the same order as the Marshal
            // indices.
            BindParam( aTran, "@cert_id", DbType.Int64, 0 );
            BindParam( aTran, "@issuer_display_string_id", DbType.Int64, 0 );
            BindParam( aTran, "@subject_display_string_id", DbType.Int64, 0 );
            BindParam( aTran, "@sha1_hash_string_id", DbType.Int64, 0 );
            BindParam( aTran, "@serial_number_string_id", DbType.Int64, 0 );
        }

        // Marshaling
        protected override void Marshal( Transaction aTran ) {
            Marshal( aTran, 0, cert_id );
            Marshal( aTran, 1, issuer_display_string_id );
            Marshal( aTran, 2, subject_display_string_id );
            Marshal( aTran, 3, sha1_hash_string_id );
            Marshal( aTran, 4, serial_number_string_id );
        }

        // Unmarshal
        protected override void Unmarshal( Transaction aTran ) {
            // The out arguments bypass the setters, so values loaded here do not pass through
            // SetProp, unlike those set in ObjectFactory.
            Unmarshal( aTran, out m_cert_id, 0 );
            Unmarshal( aTran, out m_issuer_display_string_id, 1 );
            Unmarshal( aTran, out m_subject_display_string_id, 2 );
            Unmarshal( aTran, out m_sha1_hash_string_id, 3 );
            Unmarshal( aTran, out m_serial_number_string_id, 4 );
        }

        public static asm_crypto_cert[] RetrieveAll( Transaction aTran ) {
            // Replaces whatever command the transaction already holds with a fresh one before the
            // script text is loaded.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
    }

}
