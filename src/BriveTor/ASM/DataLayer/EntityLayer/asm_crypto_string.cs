/*
 * Maps rows of the asm_crypto_string table, a long string_id key and a string value that may be
 * null, to objects and back. ObjectFactory and long_key_id go through the setters, which call
 * SetProp, while Unmarshal writes the two fields directly. Position 0 is the key and position 1
 * the value in BindParams, Marshal, Unmarshal and ObjectFactory alike.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer {
    [Serializable()]
    public class asm_crypto_string : Entity<asm_crypto_string> {
        private long m_string_id;
        /// <summary>
        /// Stays null when the column holds DBNull, since ObjectFactory maps DBNull to null.
        /// </summary>
        private string m_value;

        /// <summary>
        /// Sets Namespace and the script ids before RetrieveAll or the first instance can read
        /// them.
        /// </summary>
        static asm_crypto_string() {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 23658753;
            RetrieveSQL = 23659009;
            RetrieveAllSQL = 23659265;
            RetrieveByValAndSQL = 23659266;
            RetrieveByValOrSQL = 23659267;
            UpdateSQL = 23659521;
            DeleteSQL = 23659777;
        }

        /// <summary>
        /// Both accessors throw because the key is a long; use long_key_id.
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
        /// Assigns through the property so SetProp("string_id") fires for key changes.
        /// </summary>
        public override long long_key_id {
            get {
                return string_id;
            }
            set {
                string_id = value;
            }
        }

        [SqlField]
        public long string_id {
            get {
                return m_string_id;
            }
            set {
                m_string_id = value;
                SetProp( "string_id" );
            }
        }

        [SqlField]
        public string value {
            get {
                return m_value;
            }
            set {
                m_value = value;
                SetProp( "value" );
            }
        }

        // Constructor
        public asm_crypto_string() {
        }

        // Hash Code
        public static string Hash( Transaction aTran ) {
            // Scales each row's bigint checksum by 65536 before the integer AVG, so the fraction
            // partly survives: checksums 3 and 4 give 229376, not 3.
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_crypto_string] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object aResult = aTran.Cmd.ExecuteScalar();
            // An empty table yields NULL from AVG, reported as "null".
            if( DBNull.Value == aResult ) {
                return "null";
            } else {
                return (string)( aResult );
            }
        }

        protected static asm_crypto_string ObjectFactory(object[] aValues ) {
            return new asm_crypto_string { 
                string_id = (long)aValues[0],
                value = aValues[1] == DBNull.Value ? null : (string)aValues[1],
            };
        }


        // Bind Params
        protected static void BindParams( Transaction aTran ) {
            BindParam( aTran, "@string_id", DbType.Int64, 0 );
            // The string parameter passes -1 where the key passes 0.
            BindParam( aTran, "@value", DbType.String, -1 );
        }

        // Marshaling
        protected override void Marshal( Transaction aTran ) {
            Marshal( aTran, 0, string_id );
            Marshal( aTran, 1, value );
        }

        // Unmarshal
        protected override void Unmarshal( Transaction aTran ) {
            // Fills the fields directly, so no SetProp call is made here.
            Unmarshal( aTran, out m_string_id, 0 );
            Unmarshal( aTran, out m_value, 1 );
        }

        public static asm_crypto_string[] RetrieveAll( Transaction aTran ) {
            // A new command replaces the transaction's current one before the RetrieveAllSQL text
            // is loaded.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
    }

}
