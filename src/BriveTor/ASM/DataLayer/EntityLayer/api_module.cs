using System;
using System.Data;
using System.Data.Common;

// user code:
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Row of the api_module table. key_id throws NotSupportedException, so callers use
    /// long_key_id, which maps to module_id.
    /// </summary>
    [Serializable]
    public class api_module : Entity<api_module>
    {

        static api_module()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 852225;
            RetrieveSQL = 852481;
            RetrieveAllSQL = 852737;
            RetrieveByValAndSQL = 852738;
            RetrieveByValOrSQL = 852739;
            UpdateSQL = 852993;
            DeleteSQL = 853249;
        }

        private long m_module_id;
        private long m_process_id;
        private int m_fileinfo_id;
        private string m_filepath;
        private bool m_host;

        /// <summary>
        /// Not supported; use long_key_id.
        /// </summary>
        public override int key_id { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
        /// <summary>
        /// Gets or sets the module_id value.
        /// </summary>
        public override long long_key_id { get { return module_id; } set { module_id = value; } }
        /// <summary>
        /// Gets or sets the module_id value.
        /// </summary>
        [SqlField]
        public long module_id { get { return m_module_id; } set { m_module_id = value; SetProp("module_id"); } }
        /// <summary>
        /// Gets or sets the process_id value.
        /// </summary>
        [SqlField]
        public long process_id { get { return m_process_id; } set { m_process_id = value; SetProp("process_id"); } }
        /// <summary>
        /// Gets or sets the fileinfo_id value.
        /// </summary>
        [SqlField]
        public int fileinfo_id { get { return m_fileinfo_id; } set { m_fileinfo_id = value; SetProp("fileinfo_id"); } }
        /// <summary>
        /// Gets or sets the filepath value.
        /// </summary>
        [SqlField]
        public string filepath { get { return m_filepath; } set { m_filepath = value; SetProp("filepath"); } }
        /// <summary>
        /// Gets or sets the host value.
        /// </summary>
        [SqlField]
        public bool host { get { return m_host; } set { m_host = value; SetProp("host"); } }

        public api_module() {}

        /// <summary>
        /// Build a BIGINT type checksum on all rows in the api_module table.
        /// </summary>
        /// <param name="aTran">The Transaction to use (and the database to hash)</param>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Scaled average as in the other entity tables. An empty table comes back as the text
            // "null".
            String SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[api_module] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if ( result == DBNull.Value )
                return "null";

            return (String)result;
        }

        // Create an object from the column array.  The columns are is table DB order.
        protected static api_module ObjectFactory(object[] aValues)
        {
            api_module t = new api_module();
            t.module_id = (long)aValues[0];
            t.process_id = (long)aValues[1];
            t.fileinfo_id = (int)aValues[2];
            // filepath has no DBNull check, so a NULL path throws InvalidCastException instead of
            // yielding null.
            t.filepath = (string)aValues[3];
            t.host = (bool)aValues[4];
            return t;
        }

        // Bind our member fields to the transaction
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@module_id", DbType.Int64, 0);
            BindParam(aTran, "@process_id", DbType.Int64, 0);
            BindParam(aTran, "@fileinfo_id", DbType.Int32, 0);
            // Size 512 applies to filepath. The other parameters are fixed-size and pass 0.
            BindParam(aTran, "@filepath", DbType.String, 512);
            BindParam(aTran, "@host", DbType.Boolean, 0);
        }

        // Marshal this object's members onto the transaction
        protected override void Marshal(Transaction aTran)
        {
            // Index order matches BindParams, from 0 for module_id to 4 for host.
            Marshal(aTran, 0, module_id);
            Marshal(aTran, 1, process_id);
            Marshal(aTran, 2, fileinfo_id);
            Marshal(aTran, 3, filepath);
            Marshal(aTran, 4, host);
        }

        // Unmarshal this object's members from the transaction
        protected override void Unmarshal(Transaction aTran)
        {
            // Fields are set directly, so SetProp is not called for them.
            Unmarshal(aTran, out m_module_id, 0);
            Unmarshal(aTran, out m_process_id, 1);
            Unmarshal(aTran, out m_fileinfo_id, 2);
            Unmarshal(aTran, out m_filepath, 3);
            Unmarshal(aTran, out m_host, 4);
        }

        /// <summary>
        /// Populate an array of api_module.
        /// </summary>
        public static api_module[] RetrieveAll(Transaction aTran)
        {
            // A new command replaces aTran.Cmd before aTran is handed to ExecuteAndConstructArray.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

    } // end class api_module
} // end ns
