using System;
using System.Data;
using System.Data.Common;

// user code:
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Row of the api_call table. key_id always throws NotSupportedException, so the 64-bit call_id
    /// is reached through long_key_id.
    /// </summary>
    [Serializable]
    public class api_call : Entity<api_call>
    {

        static api_call()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 786689;
            RetrieveSQL = 786945;
            RetrieveAllSQL = 787201;
            RetrieveByValAndSQL = 787202;
            RetrieveByValOrSQL = 787203;
            UpdateSQL = 787457;
            DeleteSQL = 787713;
        }

        private long m_call_id;
        private long m_process_id;
        private long m_from_module_id;
        private long m_to_module_id;
        private int m_function_id;
        /// <summary>
        /// New instances default to the construction instant in UTC. ObjectFactory overwrites this
        /// with the stored value.
        /// </summary>
        private System.DateTime m_at = System.DateTime.Now.ToUniversalTime();
        private int m_type_id;
        /// <summary>
        /// Null until set. ObjectFactory maps a DBNull column to null here.
        /// </summary>
        private Nullable<long> m_return_id = null;

        /// <summary>
        /// Not supported; use long_key_id.
        /// </summary>
        public override int key_id { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
        /// <summary>
        /// Gets or sets the call_id value.
        /// </summary>
        public override long long_key_id { get { return call_id; } set { call_id = value; } }
        /// <summary>
        /// Gets or sets the call_id value.
        /// </summary>
        [SqlField]
        public long call_id { get { return m_call_id; } set { m_call_id = value; SetProp("call_id"); } }
        /// <summary>
        /// Gets or sets the process_id value.
        /// </summary>
        [SqlField]
        public long process_id { get { return m_process_id; } set { m_process_id = value; SetProp("process_id"); } }
        /// <summary>
        /// Gets or sets the from_module_id value.
        /// </summary>
        [SqlField]
        public long from_module_id { get { return m_from_module_id; } set { m_from_module_id = value; SetProp("from_module_id"); } }
        /// <summary>
        /// Gets or sets the to_module_id value.
        /// </summary>
        [SqlField]
        public long to_module_id { get { return m_to_module_id; } set { m_to_module_id = value; SetProp("to_module_id"); } }
        /// <summary>
        /// Gets or sets the function_id value.
        /// </summary>
        [SqlField]
        public int function_id { get { return m_function_id; } set { m_function_id = value; SetProp("function_id"); } }
        /// <summary>
        /// Gets or sets the at value.
        /// </summary>
        [SqlField]
        public System.DateTime at { get { return m_at; } set { m_at = value; SetProp("at"); } }
        /// <summary>
        /// Gets or sets the type_id value.
        /// </summary>
        [SqlField]
        public int type_id { get { return m_type_id; } set { m_type_id = value; SetProp("type_id"); } }
        /// <summary>
        /// Gets or sets the return_id value.
        /// </summary>
        [SqlField]
        public Nullable<long> return_id { get { return m_return_id; } set { m_return_id = value; SetProp("return_id"); } }

        public api_call() {}

        /// <summary>
        /// Build a BIGINT type checksum on all rows in the api_call table.
        /// </summary>
        /// <param name="aTran">The Transaction to use (and the database to hash)</param>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Same scaled average as the other entity tables: 65536 per checksum unit keeps 16
            // bits of the fraction that BIGINT AVG would drop. An empty table gives DBNull and the
            // text "null".
            String SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[api_call] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if ( result == DBNull.Value )
                return "null";

            return (String)result;
        }

        // Create an object from the column array.  The columns are is table DB order.
        protected static api_call ObjectFactory(object[] aValues)
        {
            api_call t = new api_call();
            // Unboxing casts are exact, so the id columns must arrive as Int64 and function_id and
            // type_id as Int32. A boxed int in a long slot throws InvalidCastException.
            t.call_id = (long)aValues[0];
            t.process_id = (long)aValues[1];
            t.from_module_id = (long)aValues[2];
            t.to_module_id = (long)aValues[3];
            t.function_id = (int)aValues[4];
            t.at = (System.DateTime)aValues[5];
            t.type_id = (int)aValues[6];
            // return_id is the only column read with a DBNull check. A NULL in any other column
            // throws on its cast.
            t.return_id = (aValues[7] != DBNull.Value) ? (long?)(long)aValues[7] : (long?)null;
            return t;
        }

        // Bind our member fields to the transaction
        protected static void BindParams(Transaction aTran)
        {
            // Parameter order fixes the indices 0 to 7 used by Marshal and Unmarshal. Keep the
            // three lists aligned.
            BindParam(aTran, "@call_id", DbType.Int64, 0);
            BindParam(aTran, "@process_id", DbType.Int64, 0);
            BindParam(aTran, "@from_module_id", DbType.Int64, 0);
            BindParam(aTran, "@to_module_id", DbType.Int64, 0);
            BindParam(aTran, "@function_id", DbType.Int32, 0);
            BindParam(aTran, "@at", DbType.DateTime, 0);
            BindParam(aTran, "@type_id", DbType.Int32, 0);
            BindParam(aTran, "@return_id", DbType.Int64, 0);
        }

        // Marshal this object's members onto the transaction
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, call_id);
            Marshal(aTran, 1, process_id);
            Marshal(aTran, 2, from_module_id);
            Marshal(aTran, 3, to_module_id);
            Marshal(aTran, 4, function_id);
            Marshal(aTran, 5, at);
            Marshal(aTran, 6, type_id);
            Marshal(aTran, 7, return_id);
        }

        // Unmarshal this object's members from the transaction
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, out m_call_id, 0);
            Unmarshal(aTran, out m_process_id, 1);
            Unmarshal(aTran, out m_from_module_id, 2);
            Unmarshal(aTran, out m_to_module_id, 3);
            Unmarshal(aTran, out m_function_id, 4);
            Unmarshal(aTran, out m_at, 5);
            Unmarshal(aTran, out m_type_id, 6);
            // Backing fields are written directly, so SetProp is not called.
            Unmarshal(aTran, out m_return_id, 7);
        }

        /// <summary>
        /// Populate an array of api_call.
        /// </summary>
        public static api_call[] RetrieveAll(Transaction aTran)
        {
            // Replaces any command already on aTran before the retrieve-all script is set.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

    } // end class api_call
} // end ns
